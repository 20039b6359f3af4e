using System.Windows.Media.Imaging;

namespace lorlarel
{
    /// <summary>
    /// A texture of the 3D views: a JPG of the textures folder, shown in the texture combo boxes.
    /// </summary>
    public class Material
    {
        public string name;
        public BitmapImage image;
        public string path;
    }

    /// <summary>
    /// A row of the stairs grid (datagridProject). Its columns show these properties in this
    /// order: name, start, end, floor height, x, y.
    /// </summary>
    public class LocalStair
    {
        public string stairName { get; set; }
        public string startPointZ { get; set; }
        public string end { get; set; }
        public string gh { get; set; }
        public string startPointX { get; set; }
        public string startPointY { get; set; }
    }

    /// <summary>
    /// A row of the flights grid (datagridFlights); ID is the flight's index.
    /// </summary>
    public class LocalFlight
    {
        public string flightName { get; set; }
        public string steps { get; set; }
        public bool auto { get; set; }
        public int ID { get; set; }
    }

    /// <summary>
    /// The print views ticked in the print dialog.
    /// </summary>
    [System.Flags]
    public enum viewsToPrint
    {
        vtpNone = 0,
        vtpProjectdata = 1,
        vtpFloorplan = 2,
        vtpSteps = 4,
        vtpBeams = 8,
        vtpStepmounts = 16,
        vtp3D = 32,
        vtpPartslist = 64,
        vtpAll = 127
    }

    /// <summary>
    /// The render modes of the 3D view, as GeneralSettings.PrintView3D.renderMode stores them.
    /// </summary>
    public enum RenderMode
    {
        HiddenLine = 0,
        ShadeEdges = 1,
        Wireframe = 2
    }
}
