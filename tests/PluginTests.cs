/*
 * Runs the plug-in from PluginSample.dll inside the stub MainForm. The form's constructor is given
 * the DLL path and two layer names, so the plug-in is already loaded before any test runs. Menu
 * finds a top-level menu by its text, and Strips lists the tool strips in the top panel. The tests
 * check what Load adds, the message that the menu item and the button show, and that toggling the
 * Plugins entry removes the same menu and strip and then restores them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MeteoInfoC.Plugin;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// The two names without .dll become layers, which is where "Layer number: 2" in the message
    /// comes from.
    /// </summary>
    readonly MainForm host = new MainForm(new[]
    {
        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginSample.dll"), "roads.shp", "rivers.shp",
    });

    /// <summary>
    /// Gives null when no menu has this text, which the unload test relies on; throws if two menus
    /// share the text.
    /// </summary>
    ToolStripMenuItem Menu(string text) => host.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == text);

    ToolStrip[] Strips => host.MainToolStripContainer.TopToolStripPanel.Controls.OfType<ToolStrip>().ToArray();

    static string ClickAndReadMessage(ToolStripItem item)
    {
        string text = null;
        // The message box blocks PerformClick until it closes, but a Windows Forms timer still
        // ticks during that modal loop. So the tick finds the box by type name, reads its text
        // from a non-public field and closes it, which lets PerformClick return.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            // The box may not be open yet on a tick, so the handler waits for a later one.
            if (box == null) return;
            timer.Stop();
            text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Close();
        };
        timer.Start();
        item.PerformClick();
        // If no box ever opened, this stops the timer and text stays null.
        timer.Stop();
        return text;
    }

    [Fact]
    public void LoadAddsMenuAndImageButton()
    {
        Assert.Equal("Sample Menu", Menu("Sample").DropDownItems.Cast<ToolStripItem>().Single().Text);
        var button = (ToolStripButton)Strips.Single().Items.Cast<ToolStripItem>().Single();
        Assert.Equal("New Tool", button.Text);
        Assert.Equal(ToolStripItemDisplayStyle.Image, button.DisplayStyle);
        Assert.Equal(16, button.Image.Width);
    }

    [Fact]
    public void MenuAndButtonShowStatistics()
    {
        string expected = "Sample plugin plugin has been loaded!" + Environment.NewLine
            + "Active MapFrame name: New Map Frame" + Environment.NewLine + "Layer number: 2";
        Assert.Equal(expected, ClickAndReadMessage(Menu("Sample").DropDownItems[0]));
        Assert.Equal(expected, ClickAndReadMessage(Strips.Single().Items[0]));
    }

    [Fact]
    public void UnloadAndReloadFromPluginsMenu()
    {
        ToolStripMenuItem sampleMenu = Menu("Sample");
        ToolStrip strip = Strips.Single();
        ToolStripItem pluginItem = Menu("Plugins").DropDownItems[0];
        // The entry starts checked and has CheckOnClick set, so the first click unchecks it and
        // calls UnLoad, and the second click checks it again and calls Load.
        pluginItem.PerformClick();
        Assert.Null(Menu("Sample"));
        Assert.Empty(Strips);
        pluginItem.PerformClick();
        // Assert.Same passes only if Load puts back the very same menu and strip objects rather
        // than building new ones.
        Assert.Same(sampleMenu, Menu("Sample"));
        Assert.Same(strip, Strips.Single());
    }
}
