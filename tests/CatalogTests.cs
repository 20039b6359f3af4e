/*
 * Loads the shipped profile catalogue and checks that GetEntityByKey finds profiles by their DSTV
 * key. A hit reports where the profile lies through four ref indices, which the test uses to reach
 * the entity and check its strings, type, dimensions and area, its shape's picture and the first
 * material. A key that is not in the catalogue gives false and leaves the entity index where it
 * started.
 */
using SuppliesDatabase;
using VolumeLib;
using Xunit;

namespace lorlarel.Tests
{
    public class CatalogTests
    {
        [Fact]
        public void ShippedCatalogueFindsProfilesByKey()
        {
            Catalog catalog = new Catalog();
            catalog.ReadProfileList();

            // A hit writes the category, shape, list and entity indices back through these refs.
            // The next line uses them to reach the entity.
            int c = 0, s = 0, l = 0, e = -1;
            Assert.True(catalog.GetEntityByKey(ref c, ref s, ref l, ref e, "RRO60X40X3"));
            Entity entity = catalog.categories[c].shapes[s].lists[l].entities[e];
            Assert.Equal("RRO60X40X3", entity.nameDSTV);
            Assert.Equal("RRO60X40X3", entity.strings[(int)Shape.StringIndex.DSTV]);
            Assert.Equal((int)profileTypes.T, entity.type);
            Assert.Equal(new[] { 60.0, 40, 3, 5.41 }, entity.doubles);
            Assert.Equal(40, entity.width);
            Assert.Equal(60, entity.height);
            Assert.Equal(5.41, entity.area);
            Assert.NotNull(catalog.categories[c].shapes[s].picture);
            Assert.Equal("S235JR", catalog.materials[0].name);
            Assert.Equal(7.85, catalog.materials[0].rho);

            // the keys the default project and the step plates ask for
            foreach (string key in new[] { "BL15", "FL40X6", "GIROSTU30-1000X305" })
            {
                // The indices carry over from the previous hit and are not reset, yet every key
                // must still be found.
                Assert.True(catalog.GetEntityByKey(ref c, ref s, ref l, ref e, key), key);
            }

            // Fresh indices, so the miss can be shown to leave e at its starting value of -1.
            int c2 = 0, s2 = 0, l2 = 0, e2 = -1;
            Assert.False(catalog.GetEntityByKey(ref c2, ref s2, ref l2, ref e2, "RRO1X1X1"));
            Assert.Equal(-1, e2);
        }
    }
}
