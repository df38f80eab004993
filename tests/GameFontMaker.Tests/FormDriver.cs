using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GameFontMaker;

/// <summary>
/// Drives the program's windows as a user would: their controls and handlers by name, and the
/// modal dialogs they open answered from a timer.
/// </summary>
static class FormDriver
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object form, string name)
    {
        return (T)form.GetType().GetField(name, Any).GetValue(form);
    }

    public static void Click(object form, string handler)
    {
        form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { null, EventArgs.Empty });
    }

    /// <summary>
    /// Opens the main window with DejaVu Sans selected at the given size.
    /// </summary>
    public static GameFontMakerForm Open(int size = 12)
    {
        GameFontMakerForm form = new GameFontMakerForm();
        form.Show();
        Application.DoEvents();
        ListBox fonts = Get<ListBox>(form, "FontListBox");
        fonts.SelectedIndex = fonts.Items.IndexOf("DejaVu Sans");
        Get<NumericUpDown>(form, "FontSizeUpDown").Value = size;
        return form;
    }

    /// <summary>
    /// Runs action, answering each modal window it opens with answer; returns their titles.
    /// </summary>
    public static List<string> Answering(Action action, Action<Form> answer)
    {
        List<string> titles = new List<string>();
        HashSet<Form> answered = new HashSet<Form>();
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                
                if (f.Modal && f.Visible && answered.Add(f))
                {
                    titles.Add(f.Text);
                    answer(f);
                }
            }
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        return titles;
    }

    public static void Close(Form dialog) { dialog.Close(); }

    /// <summary>
    /// Answers a file dialog with path, through its file name box and its Save or Open button.
    /// </summary>
    public static Action<Form> SaveAs(string path)
    {
        return dialog =>
        {
            dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        };
    }
}
