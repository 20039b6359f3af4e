using System;
using System.Drawing;

namespace DrawingLib
{
    [Serializable]
    public class tcLayer
    {
        public string purpose;
        public string name;
        public string nameExtern;
        public Color penColor;
        public Color fillColor;
        public double penWidth;
        public bool visible;

        public tcLayer()
        {
        }

        public tcLayer(string purpose, string name, string nameExtern, Color penColor, Color fillColor, double penWidth, bool visible)
        {
            this.purpose = purpose;
            this.name = name;
            this.nameExtern = nameExtern;
            this.penColor = penColor;
            this.fillColor = fillColor;
            this.penWidth = penWidth;
            this.visible = visible;
        }
    }
}
