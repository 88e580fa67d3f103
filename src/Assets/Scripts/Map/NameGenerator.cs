/*
 * Builds a display name by picking one random entry from each of the three groups of a NameAsset,
 * in order. Null or empty groups are skipped, and a space goes only between parts when useSpaces
 * is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public static class NameGenerator
{
    public static string Generate(NameAsset asset)
    {
        if (asset == null) return "UNKNOWN";

        var name = new StringBuilder();

        void AppendGroup(List<string> group)
        {
            if (group == null || group.Count == 0) return;
            var part = group[UnityEngine.Random.Range(0, group.Count)];
            if (asset.useSpaces && name.Length > 0) name.Append(" ");
            name.Append(part);
        }

        AppendGroup(asset.group1);
        AppendGroup(asset.group2);
        AppendGroup(asset.group3);

        return name.ToString();
    }
}
