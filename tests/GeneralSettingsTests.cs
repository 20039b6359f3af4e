/*
 * Checks two ways GeneralSettings are duplicated. Clone must return a separate object that keeps
 * edits to layers, print sets, papers and pen widths. A BinaryFormatter round trip read through
 * GeneralSettingsBinder must restore the same values, including a bitmap logo. A stream whose root
 * object is another type must be refused with a SerializationException.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using lorlarel;
using Xunit;

namespace lorlarel.Tests
{
    public class GeneralSettingsTests
    {
        [Fact]
        public void CloneKeepsChangedValues()
        {
            // Each edit touches a different collection, so a Clone that skipped one of them fails
            // its own assertion below.
            GeneralSettings gs = new GeneralSettings();
            gs.layers[1].penColor = Color.Red;
            gs.printSets.Add(new PrintSet(1));
            gs.papers[0].paperWidth = 123;
            gs.penWidths[0].standardWidth = 0.7;

            GeneralSettings copy = gs.Clone();

            Assert.NotSame(gs, copy);
            Assert.Equal(Color.Red.ToArgb(), copy.layers[1].penColor.ToArgb());
            Assert.Equal(gs.layers[1].name, copy.layers[1].name);
            Assert.Equal(gs.printSets.Count, copy.printSets.Count);
            Assert.Equal(gs.printSets[1].name, copy.printSets[1].name);
            Assert.Equal(123, copy.papers[0].paperWidth);
            Assert.Equal(0.7, copy.penWidths[0].standardWidth);
        }

        [Fact]
        public void SettingsFileIsReadBackOnlyAsSettings()
        {
            // as LoadGeneralSettings reads settings.xml
            BinaryFormatter reader = new BinaryFormatter { Binder = new GeneralSettingsBinder() };
            GeneralSettings gs = new GeneralSettings();
            gs.papers[0].paperWidth = 123;
            gs.logo.bmp = new Bitmap(3, 2);
            MemoryStream file = new MemoryStream();
            // The writer uses no binder because only reading is restricted; the binder is
            // exercised by reader alone.
            new BinaryFormatter().Serialize(file, gs);
            file.Position = 0;

            GeneralSettings read = (GeneralSettings)reader.Deserialize(file);
            Assert.Equal(123, read.papers[0].paperWidth);
            Assert.Equal(3, read.logo.bmp.Width);
            Assert.Equal(gs.layers[5].fillColor, read.layers[5].fillColor);

            // a file that holds other types besides
            file = new MemoryStream();
            // Wrapping the same settings in an ArrayList puts a different type at the root, which
            // the binder must reject even though the contained object is acceptable on its own.
            new BinaryFormatter().Serialize(file, new ArrayList { gs });
            file.Position = 0;
            Assert.Throws<SerializationException>(() => reader.Deserialize(file));
        }
    }
}
