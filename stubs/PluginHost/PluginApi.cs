// Stand-in for the GIS host program's plugin API: only the members that the plug-in calls.
using System.Collections.Generic;
using System.Windows.Forms;

namespace MeteoInfoC.Plugin
{
    public abstract class PluginBase
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public IApplication Application { get; set; }
        public abstract void Load();
        public abstract void UnLoad();
    }

    public interface IApplication
    {
        MenuStrip MainMenuStrip { get; }
        ToolStripContainer MainToolStripContainer { get; }
        MapDocument MapDocument { get; }
        MapView MapView { get; }
    }

    public class MapDocument
    {
        public MapFrame ActiveMapFrame { get; } = new MapFrame { Text = "New Map Frame" };
    }

    public class MapFrame
    {
        public string Text { get; set; }
    }

    public class MapView
    {
        public LayerSet LayerSet { get; } = new LayerSet();
    }

    public class LayerSet
    {
        public List<string> Layers { get; } = new List<string>();
        public int LayerNum => Layers.Count;
    }
}
