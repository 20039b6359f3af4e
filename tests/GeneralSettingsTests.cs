using System.Drawing;
using lorlarel;
using Xunit;

namespace lorlarel.Tests
{
    public class GeneralSettingsTests
    {
        [Fact]
        public void CloneKeepsChangedValues()
        {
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
    }
}
