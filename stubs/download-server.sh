#!/usr/bin/env bash
# Stand-in for the download server: serves FOLDER's files gzipped as Launcher/<platform>/<path>,
# with their SHA-256 in Launcher/<platform>.json, on 127.0.0.1:PORT. Usage: FOLDER PORT [PLATFORM]
set -eu
platform=${3:-linux}
site=$(mktemp -d)
out=$site/Launcher/$platform
cd "$1"
list=$(find . -type f -printf '%P\n' | while IFS= read -r f; do
  mkdir -p "$out/$(dirname "$f")"
  gzip -c "$f" > "$out/$f"
  printf '"%s": "%s"\n' "$f" "$(sha256sum < "$f" | cut -c1-64)"
done | paste -sd,)
echo "{$list}" | gzip > "$out.json"
exec python3 -m http.server "$2" --bind 127.0.0.1 --directory "$site"
