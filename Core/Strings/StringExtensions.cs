/*
 * Converts a name to camelCase using System.Text.Json's naming policy.
 */
using System.Text.Json;

namespace Core.Strings;

public static class StringExtensions
{
    public static string ToCamelCase(string value)
    {
        return JsonNamingPolicy.CamelCase.ConvertName(value);
    }
}
