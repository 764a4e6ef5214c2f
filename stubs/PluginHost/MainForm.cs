// Stand-in for the GIS host program: a main window that loads the plug-ins of the assemblies named
// on its command line; every other argument names a layer of the map view.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MeteoInfoC.Plugin
{
    public class MainForm : Form, IApplication
    {
        public ToolStripContainer MainToolStripContainer { get; } = new ToolStripContainer { Dock = DockStyle.Fill };
        public MapDocument MapDocument { get; } = new MapDocument();
        public MapView MapView { get; } = new MapView();

        public MainForm(string[] args)
        {
            Text = "PluginHost";
            MainMenuStrip = new MenuStrip();
            var plugins = new ToolStripMenuItem("Plugins");
            MainMenuStrip.Items.Add(plugins);
            Controls.Add(MainToolStripContainer);
            Controls.Add(MainMenuStrip);
            foreach (string arg in args)
            {
                if (!arg.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    MapView.LayerSet.Layers.Add(arg);
                    continue;
                }
                foreach (Type type in Assembly.LoadFrom(arg).GetTypes().Where(t => t.IsSubclassOf(typeof(PluginBase)) && !t.IsAbstract))
                {
                    var plugin = (PluginBase)Activator.CreateInstance(type);
                    plugin.Application = this;
                    plugin.Load();
                    var item = new ToolStripMenuItem(plugin.Name) { CheckOnClick = true, Checked = true };
                    item.CheckedChanged += (s, e) => { if (item.Checked) plugin.Load(); else plugin.UnLoad(); };
                    plugins.DropDownItems.Add(item);
                }
            }
        }

        [STAThread]
        static void Main(string[] args) => Application.Run(new MainForm(args));
    }
}
