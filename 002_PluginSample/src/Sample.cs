/*
 * A host plugin that, when loaded, adds a "Sample" main-menu entry and a one-button toolbar to the
 * host window. Both items call one routine, which shows a message with the active map frame's name
 * and the current layer count. UnLoad detaches both items again. They are held in fields and built
 * only on the first Load, so a Load after UnLoad reattaches the same objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using MeteoInfoC.Plugin;

namespace PluginSample
{
    public class Sample : PluginBase
    {
        /// <summary>
        /// Created lazily in Load and kept through UnLoad, so a later Load reuses this menu instead
        /// of building another.
        /// </summary>
        private ToolStripMenuItem _sampleMenu;
        private ToolStrip _sampleToolStrip;

        /// <summary>
        /// Constructor
        /// </summary>
        public Sample()
        {
            this.Name = "Sample plugin";
            this.Author = "Alex Example";
            this.Version = "0.1";
            this.Description = "MeteoInfo plugin sample";
        }

        /// <summary>
        /// Called when plugin loaded.
        /// </summary>
        public override void Load()
        {
            //Add menu
            if (_sampleMenu == null)
            {
                //Create sample menu
                _sampleMenu = new ToolStripMenuItem("Sample");

                //Add sample menu item
                ToolStripMenuItem mi = new ToolStripMenuItem("Sample Menu");
                mi.Click += new System.EventHandler(this.OnSampleMenuClick);
                _sampleMenu.DropDownItems.Add(mi);
            }
            // Sits outside the null check, so every Load attaches the menu, including after UnLoad
            // detached it.
            this.Application.MainMenuStrip.Items.Add(_sampleMenu);

            //Add toolbar
            if (_sampleToolStrip == null)
            {
                //Get resource image
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Reads the toolbar icon embedded in this assembly under this manifest resource
                // name.
                Stream stream = assembly.GetManifestResourceStream("PluginSample.Statistics.png");
                Bitmap tbBmp = new Bitmap(stream);

                //Create sample strip
                _sampleToolStrip = new ToolStrip();
                ToolStripButton tb = new ToolStripButton("New Tool");
                tb.Image = tbBmp;
                tb.DisplayStyle = ToolStripItemDisplayStyle.Image;
                tb.Click += new System.EventHandler(this.OnSampleToolButtonClick);
                _sampleToolStrip.Items.Add(tb);
            }
            ToolStripPanel tsp = this.Application.MainToolStripContainer.TopToolStripPanel;
            // Passes the panel's current control count as the row index for the new strip.
            tsp.Join(_sampleToolStrip, tsp.Controls.Count);
        }

        //Sample menu click event
        private void OnSampleMenuClick(object sender, EventArgs e)
        {
            // The menu item and the toolbar button both delegate here, so they behave identically.
            this.Statistics();
        }

        //Sample tool button click event
        private void OnSampleToolButtonClick(object sender, EventArgs e)
        {
            this.Statistics();
        }

        private void Statistics()
        {
            // Host state is read on every click, so the message shows the frame and layer count at
            // click time.
            String frameName = this.Application.MapDocument.ActiveMapFrame.Text;
            int layerNum = this.Application.MapView.LayerSet.LayerNum;
            MessageBox.Show(this.Name + " plugin has been loaded!" + Environment.NewLine
                + "Active MapFrame name: " + frameName + Environment.NewLine
                + "Layer number: " + layerNum.ToString());
        }

        /// <summary>
        /// Called when plugin unloaded.
        /// </summary>
        public override void UnLoad()
        {
            //Unload menu
            if (_sampleMenu != null)
            {
                // Only detaches the menu; the field keeps it for a later Load.
                this.Application.MainMenuStrip.Items.Remove(_sampleMenu);
            }

            //Unload toolbar
            if (_sampleToolStrip != null)
            {
                // Detaches the strip that Load joined into this same top panel.
                this.Application.MainToolStripContainer.TopToolStripPanel.Controls.Remove(_sampleToolStrip);
            }
        }
    }
}
