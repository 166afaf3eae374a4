/*
 * Joins values into comma-separated text and UTF-8 bytes and splits them back, with a semicolon
 * variant for string lists. GetBytesFromParams joins and then encodes; GetStringParamsFromBytes
 * decodes and then splits.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class StringUtils {
    private static readonly Encoding encoding = Encoding.UTF8;
    private static readonly char separator = ',';

    public static byte[] GetBytesFromString(string s) {
        return encoding.GetBytes(s);
    }
    
    public static byte[] GetBytesFromParams(params object[] param) {
       return GetBytesFromString(GetCommaSeparatedParams(param));
    }

    public static string GetStringFromBytes(byte[] bytes) {
        return encoding.GetString(bytes);
    }
    
    public static string[] GetStringParamsFromString(string s) {
        // A value that itself held a comma comes back as two parts, and "" splits into one empty
        // element.
        return s.Split(separator);
    }

    public static string[] GetStringParamsFromBytes(byte[] bytes) {
        return GetStringFromBytes(bytes).Split(separator);
    }
    
    public static string GetCommaSeparatedParams(params object[] param) {
        StringBuilder builder = new StringBuilder();
        foreach (object o in param) {
            // Append(object) writes each value's ToString text, and a null appends nothing.
            builder.Append(o);
            builder.Append(",");
        }

        // Removes the trailing comma, so (1, "a", true) becomes "1,a,True". No arguments give "".
        if (builder.Length > 0) {
            builder.Remove(builder.Length - 1, 1);
        }
    
        return builder.ToString();
    }

    public static string GetSemicolonSeparatedParams(List<string> param) {
        StringBuilder builder = new StringBuilder();
        foreach (string o in param) {
            builder.Append(o);
            builder.Append(";");
        }

        // Removes the trailing semicolon; an empty list gives "".
        if (builder.Length > 0) {
            builder.Remove(builder.Length - 1, 1);
        }

        return builder.ToString();
    }

    public static string[] GetParamsSplitBySemicolon(string s) {
        return s.Split(';');
    }
}
