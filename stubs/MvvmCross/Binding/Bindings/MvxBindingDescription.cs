// Stands in for MvvmCross's binding descriptions and their parser (MvvmCross.Binding.Bindings):
// `local:MvxBind="Target Source; Target Source"`, where Source is a dotted property path ("." or
// empty is the data context itself) optionally followed by ", Mode=TwoWay|OneWay|OneTime".
using System;
using System.Collections.Generic;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;

namespace MvvmCross.Binding.Bindings
{
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }

        public string SourcePath { get; set; }

        public MvxBindingMode Mode { get; set; }

        public static IList<MvxBindingDescription> Parse(string text)
        {
            var descriptions = new List<MvxBindingDescription>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return descriptions;
            }

            foreach (var clause in text.Split(';'))
            {
                var trimmed = clause.Trim();
                if (trimmed.Length == 0)
                {
                    continue;
                }

                var parts = trimmed.Split(',');
                var head = parts[0].Trim();
                var space = head.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
                var description = new MvxBindingDescription
                {
                    TargetName = space < 0 ? head : head.Substring(0, space),
                    SourcePath = space < 0 ? string.Empty : head.Substring(space + 1).Trim()
                };

                for (var i = 1; i < parts.Length; i++)
                {
                    var option = parts[i].Split('=');
                    // Only Mode is read here; Converter, ConverterParameter and FallbackValue
                    // parts, which the MvvmCross binding syntax supports, are logged and dropped,
                    // and a quoted literal that holds a comma or semicolon is split apart.
                    if (option.Length == 2 && option[0].Trim() == "Mode" && Enum.TryParse(option[1].Trim(), out MvxBindingMode mode))
                    {
                        description.Mode = mode;
                    }
                    else
                    {
                        MvxLogHost.Default?.LogWarning("MvxBind: ignoring unsupported part '{Part}' of '{Clause}'", parts[i].Trim(), trimmed);
                    }
                }

                descriptions.Add(description);
            }

            return descriptions;
        }
    }
}
