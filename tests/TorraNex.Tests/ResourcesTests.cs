/*
 * Checks that the resource files under src/Resources and the Resource class agree. Layouts may
 * refer only to declared ids, drawables, colours and attributes, and each declared layout,
 * drawable and sound must have its file. Each colour and attribute must be declared in the values
 * files. Every resource-like number written in the C# sources must name a real resource of the
 * matching kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    public class ResourcesTests
    {
        /// <summary>
        /// Maps the name of each public constant field to its int value; static fields that are not
        /// literals are skipped, and a constant that is not an int fails the cast.
        /// </summary>
        static Dictionary<string, int> Consts(Type t)
        {
            return t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (int)f.GetRawConstantValue());
        }

        /// <summary>
        /// CallerFilePath supplies this file's path at compile time, so the src folder two levels
        /// up is found whatever the working directory is.
        /// </summary>
        static string SourceDir([CallerFilePath] string sThisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(sThisFile), "..", "..", "src"));
        }

        [Fact]
        public void ResourceFilesAndNumericIdsMatchTheResourceClass()
        {
            string sSrc = SourceDir();
            string sRes = Path.Combine(sSrc, "Resources");
            var kinds = new Dictionary<string, Dictionary<string, int>>
            {
                ["id"] = Consts(typeof(Resource.Id)), ["drawable"] = Consts(typeof(Resource.Drawable)), ["layout"] = Consts(typeof(Resource.Layout)),
                ["raw"] = Consts(typeof(Resource.Raw)), ["color"] = Consts(typeof(Resource.Color)), ["attr"] = Consts(typeof(Resource.Attribute))
            };
            // Attributes in this namespace are custom attributes, so each local name must be a
            // declared attr.
            XNamespace app = "http://schemas.android.com/apk/res-auto";

            // every layout parses and refers only to known ids, drawables, colours and attributes
            foreach (string sFile in Directory.GetFiles(Path.Combine(sRes, "layout"), "*.xml"))
            {
                foreach (XAttribute a in XDocument.Load(sFile).Descendants().SelectMany(e => e.Attributes()))
                {
                    // Matches values such as @id/x, @+id/x, @drawable/x or @color/x, where group 1
                    // is the kind and group 2 the name; any other value passes.
                    Match m = Regex.Match(a.Value, @"^@\+?(id|drawable|color)/(.+)$");
                    Assert.True(!m.Success || kinds[m.Groups[1].Value].ContainsKey(m.Groups[2].Value), sFile + ": " + a.Value);
                    Assert.True(a.Name.Namespace != app || kinds["attr"].ContainsKey(a.Name.LocalName), sFile + ": " + a.Name);
                }
            }

            // every layout, drawable and sound has its file; colours and attributes are declared
            foreach (var (sKind, sDir, sExt) in new[] { ("layout", "layout", ".xml"), ("drawable", "drawable", ".png"), ("raw", "raw", ".wav") })
                foreach (string sName in kinds[sKind].Keys)
                    Assert.True(File.Exists(Path.Combine(sRes, sDir, sName + sExt)), sKind + "/" + sName);
            // Declarations are found by searching the text for an exact opening, such as <color
            // name="x".
            string sColors = File.ReadAllText(Path.Combine(sRes, "values", "colors.xml"));
            string sAttrs = File.ReadAllText(Path.Combine(sRes, "values", "attrs.xml"));
            Assert.All(kinds["color"].Keys, n => Assert.Contains("<color name=\"" + n + "\"", sColors));
            Assert.All(kinds["attr"].Keys, n => Assert.Contains("<attr name=\"" + n + "\"", sAttrs));

            // every numeric id written in the code is a resource of its kind (0x7f02 drawable, 0x7f03 layout, 0x7f0b id)
            var literals = Directory.GetFiles(sSrc, "*.cs", SearchOption.AllDirectories)
                .Where(f => !f.StartsWith(sRes) && !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"\b(0x7f[0-9a-fA-F]{6}|21[34]\d{7})\b").Select(m => m.Value))
                .Select(s => s.StartsWith("0x") ? Convert.ToInt32(s, 16) : int.Parse(s)).Distinct().ToList();
            // Without this check, a search that found nothing would let the loop below pass.
            Assert.NotEmpty(literals);
            // The key is the type byte, bits 16 to 23 of a resource value.
            var kindOfType = new Dictionary<int, string> { [0x02] = "drawable", [0x03] = "layout", [0x0b] = "id" };
            // 0x7f020001 parses to 2130837505, whose type byte is 0x02, so it must be one of the
            // drawable values.
            foreach (int iValue in literals)
                Assert.True(kindOfType.TryGetValue((iValue >> 16) & 0xff, out string sKind) && kinds[sKind].ContainsValue(iValue), "unresolved literal " + iValue);

            // trait icons stay one contiguous run (CImageCategories.IsTraitID)
            Assert.Equal(18, kinds["drawable"].Values.Count(v => v >= (int)CImageCategories.enTrait.Clothing && v <= (int)CImageCategories.enTrait.SmilesUL2LR));
        }
    }
}
