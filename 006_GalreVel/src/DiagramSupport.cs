using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GalreVel
{
    /// <summary>
    /// Eckpunkte eines geschlossenen Bereichs in Diagrammeinheiten; X[i] gehört zu Y[i]
    /// </summary>
    public class RegionCorners
    {
        public double[] X { get; set; }
        public double[] Y { get; set; }
    }
    /// <summary>
    /// alle geschlossenen Bereiche eines Füllstils
    /// </summary>
    public class DiagramRegion
    {
        public int FillStyle { get; set; }
        public List<RegionCorners> Points { get; set; } = new List<RegionCorners>();
    }
    /// <summary>
    /// liest eine Diagrammdatei und gibt ihre Bereiche nach Füllstil aus
    /// </summary>
    public class DiagramSupport
    {
        private LimitData data = new LimitData();

        /// <summary>
        /// Datei lesen (nur die Typen, die auch QueryDiagram zulässt); wirft bei Fehlern
        /// </summary>
        public void LoadDiagramFile(string fileName)
        {
            using (Stream stream = File.OpenRead(fileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new LimitData.DiagramTypeBinder();
                data = bf.Deserialize(stream) as LimitData;
                if (data == null)
                    throw new InvalidDataException("Keine Diagrammdaten: " + fileName);
            }
        }
        /// <summary>
        /// Füllstil-Ids der Bereiche in Reihenfolge ihres ersten Auftretens, jede einmal
        /// </summary>
        /// <param name="onlyClosed">nur geschlossene Bereiche (Flächen)</param>
        public List<int> GetFillStyles(bool onlyClosed)
        {
            List<int> ids = new List<int>();
            foreach (RegionData rd in data.regions)
            {
                if ((rd.IsClosed || !onlyClosed) && !ids.Contains(rd.fillStyle))
                    ids.Add(rd.fillStyle);
            }
            return ids;
        }
        /// <summary>
        /// Eckpunkte aller geschlossenen Bereiche mit diesem Füllstil, je Bereich eine Liste
        /// </summary>
        public DiagramRegion GetRegionCorners(int fillStyle)
        {
            DiagramRegion result = new DiagramRegion();
            result.FillStyle = fillStyle;
            foreach (RegionData rd in data.regions)
            {
                if (rd.IsClosed && rd.fillStyle == fillStyle)
                {
                    RegionCorners corners = new RegionCorners();
                    corners.X = rd.points.ConvertAll(p => (double)p.X).ToArray();
                    corners.Y = rd.points.ConvertAll(p => (double)p.Y).ToArray();
                    result.Points.Add(corners);
                }
            }
            return result;
        }
    }
}
