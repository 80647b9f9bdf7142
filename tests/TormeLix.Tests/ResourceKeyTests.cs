/*
 * Checks that every resource key the C# and XAML sources look up is defined in a dictionary Run
 * loads. It walks up from the test's output folder to the solution, takes the style files named in
 * Run plus the setup's language file, and collects their x:Key values. It then scans both
 * projects' sources for lookups by indexer, FindResource or Dynamic/StaticResource; only one of
 * the three regex groups matches, so joining them gives the key.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using Xunit;

namespace TormeLix.Tests
{
    public class ResourceKeyTests
    {
        [Fact]
        public void EveryResourceTheCodeReadsIsInADictionaryRunLoads()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one folder at a time until TormeLix.sln is found. TrimEnd makes
            // GetDirectoryName drop the last folder rather than only the trailing separator.
            while (!File.Exists(Path.Combine(root, "TormeLix.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string setup = Path.Combine(root, "TormeLix", "src");
            string library = Path.Combine(root, "SetupUICommonStylesLib", "src");

            // The library's five style files that Run merges, and the setup's language file.
            string run = File.ReadAllText(Path.Combine(setup, "ViewModels", "Common", "CustomBootstrapperApplication.cs"));
            // The path after component/ in each pack URI maps to a file under the library's src
            // folder, e.g. Styles/ButtonDictionary.xaml.
            var dictionaries = Regex.Matches(run, @"SetupUICommonStylesLib;component/(Styles/\w+\.xaml)").Cast<Match>()
                .Select(m => Path.Combine(library, m.Groups[1].Value))
                .Concat(new[] { Path.Combine(setup, "Views", "Resources", "Languages", "TormeLix", "zh-cn.xaml") })
                .ToList();
            Assert.Equal(6, dictionaries.Count);
            // Keys are read only from the root's direct children, so a key nested deeper is not
            // counted.
            var defined = dictionaries.SelectMany(file => XDocument.Load(file).Root.Elements())
                .Select(element => (string)element.Attribute(XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml")));

            // MainWindow adds BooleanToVisibilityConverter itself.
            var read = new[] { setup, library }
                .SelectMany(folder => Directory.GetFiles(folder, "*.cs", SearchOption.AllDirectories).Concat(Directory.GetFiles(folder, "*.xaml", SearchOption.AllDirectories)))
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), @"Resources\[""(\w+)""\]|FindResource\(""(\w+)""\)|(?:Dynamic|Static)Resource (\w+)").Cast<Match>())
                .Select(m => m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value)
                .Where(key => key != "BooleanToVisibilityConverter")
                .Distinct();

            // Passes when every key read is defined; keys that are defined but never read are
            // allowed.
            Assert.Empty(read.Except(defined));
        }
    }
}
