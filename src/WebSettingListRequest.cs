/*
 * Turns an HTML table into comma-separated text in list, one line per row, skipping rows that
 * contain header cells.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebSettingListRequest : MonoBehaviour {

    private string url = "http://adcontroller.example/wadctrl.php?list=true";

    public string list;

    private void Print( string text ) {
        // \1 makes the closing tag match the opening "tr", Singleline lets a row span newlines,
        // and the lazy .*? stops at the first closing tag.
        var regex = new Regex( @"<(tr)\b[^>]*>(.*?)</\1>",RegexOptions.Singleline | RegexOptions.IgnoreCase );
        var matches = regex.Matches( text );

        var lines = new List<string>();
        foreach ( Match match in matches ) {
            // "<tr><td>a</td><td>b</td></tr>" becomes "a,b," with a trailing comma.
            var line = match.Groups[2].Value.Replace( "<td>",string.Empty ).Replace( "</td>","," );
            if ( line.Contains( "<th>" ) ) {
                continue;
            }
            lines.Add( line );
        }

        list = string.Join( "\n",lines.ToArray() );
    }

}
