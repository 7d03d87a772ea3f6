/*
 * Every test body goes through one static queue to a single background STA thread, and Run blocks
 * the test thread until the body and the cleanup after it have finished. Each Run gets a fresh Ui
 * instance whose public fields carry the answers going in and the messages, dialogs and printed
 * pages coming out. The assembly attribute turns off parallel tests, so bodies never overlap on
 * the queue. The static helpers reach private members by reflection, build MainForm without its
 * constructor, and render controls or print pages into bitmaps for pixel checks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using PFileViewer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PFileViewer.Tests
{
    /// <summary>
    /// Runs a test's body on its own STA thread, and answers the dialogs that open meanwhile from a
    /// WinForms timer: message boxes are read and closed, the file and folder dialogs get the
    /// answer set here, and print dialogs print through a controller that draws into bitmaps.
    /// </summary>
    public class Ui
    {
        /// <summary>
        /// Reaches private and static members as well as public ones; every reflection helper below
        /// uses it.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Filled on the UI thread by Answer and read by tests after Run returns, when the UI
        /// thread is done with the body.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public readonly List<Bitmap> PrintedPages = new List<Bitmap>();
        /// <summary>
        /// Answers are read when a dialog appears, so a test sets them before the action that opens
        /// it; a PrintFromPage of 0 leaves the print dialog's range as it is.
        /// </summary>
        public string FileToOpen;
        public string FolderToChoose;
        public int PrintFromPage;
        public int PrintToPage;
        /// <summary>
        /// Each modal form that was not a message box, in the order it was answered.
        /// </summary>
        public List<Form> Dialogs = new List<Form>();
        /// <summary>Called with each dialog form that is not a message box, before it is answered.</summary>
        public Action<Form> OnDialog;
        /// <summary>
        /// First exception thrown by OnDialog; Run reports it only when the body itself did not
        /// fail.
        /// </summary>
        private Exception dialogFailure;

        // Every test runs on this one STA thread, since WinForms windows belong to their thread.
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        /// <summary>
        /// Started by the static initialiser, once, the first time Ui is used.
        /// </summary>
        private static readonly Thread uiThread = StartUiThread();

        private static Thread StartUiThread()
        {
            // Mono's file dialog spins without end when the folder it saved as its last one is gone
            // (a deleted clone's), so the tests start without its saved state.
            string dialogState = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "mwf_config");
            if (System.IO.File.Exists(dialogState))
                System.IO.File.Delete(dialogState);
            Thread thread = new Thread(() =>
            {
                // Runs queued bodies one after another for the life of the process; as a
                // background thread it does not keep the process alive.
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            // Has to be set before Start; WinForms dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }

        public static Ui Run(Action<Ui> body)
        {
            Ui ui = new Ui();
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    // The timer is created on the UI thread, so its ticks come through that
                    // thread's message loop, including the nested loops of modal dialogs and
                    // message boxes; that is how dialogs get answered while the body is blocked
                    // inside ShowDialog.
                    using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
                    {
                        timer.Tick += (sender, e) => ui.Answer();
                        timer.Start();
                        try { body(ui); }
                        catch (Exception ex) { failure = ex; }
                        // The body's own exception wins over one from OnDialog.
                        failure = failure ?? ui.dialogFailure;
                        // Copied with ToList because disposing a form removes it from OpenForms;
                        // every window is disposed so the next test starts with none.
                        foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                            form.Dispose();
                    }
                    done.Set();
                });
                // No timeout: a dialog Answer cannot close keeps this waiting.
                done.Wait();
            }
            if (failure != null)
                throw new Exception("The test failed on the UI thread: " + failure.Message, failure);
            return ui;
        }

        /// <summary>
        /// Handles at most one visible modal form per tick and returns, leaving any next one to the
        /// following tick. Message boxes are found by their private msgbox_text field, recorded and
        /// closed; other forms are matched through their owner field to the common dialog behind
        /// them.
        /// </summary>
        private void Answer()
        {
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Visible || !form.Modal)
                    continue;
                FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    form.Close();
                    return;
                }
                // Null when the form has no owner field or it holds no CommonDialog, which sends
                // the form to the closing branch.
                object dialog = Field(form, "owner") as CommonDialog;
                Dialogs.Add(form);
                try
                {
                    // Called before the form is answered, so the hook sees the dialog as it
                    // opened.
                    if (OnDialog != null)
                        OnDialog(form);
                }
                catch (Exception e)
                {
                    dialogFailure = dialogFailure ?? e;
                }
                // Types FileToOpen into the name box and presses the open button, as a user would.
                if (dialog is FileDialog)
                {
                    ((ComboBox)Field(dialog, "fileNameComboBox")).Text = FileToOpen;
                    ((Button)Field(dialog, "openSaveButton")).PerformClick();
                }
                else if (dialog is FolderBrowserDialog)
                {
                    // SelectedPath is set by reflection, then DialogResult OK ends the modal loop.
                    dialog.GetType().GetProperty("SelectedPath").SetValue(dialog, FolderToChoose);
                    form.DialogResult = DialogResult.OK;
                }
                else if (dialog is PrintDialog print)
                {
                    // Swapped in before acceptance, so the pages are drawn into PrintedPages and
                    // not sent to a printer.
                    print.Document.PrintController = new BitmapPrintController(PrintedPages);
                    // Only a positive start page switches the dialog to a page range; both bounds
                    // come from the fields the test set.
                    if (PrintFromPage > 0)
                    {
                        ((RadioButton)Field(dialog, "radio_pages")).Checked = true;
                        ((TextBox)Field(dialog, "txtFrom")).Text = PrintFromPage.ToString();
                        ((TextBox)Field(dialog, "txtTo")).Text = PrintToPage.ToString();
                    }
                    ((Button)Field(dialog, "accept_button")).PerformClick();
                }
                else
                    form.Close();
                return;
            }
        }

        /// <summary>
        /// Walks up the base types because a private field declared on a base class is not found
        /// when looking on the derived type; returns null when no type declares the name.
        /// </summary>
        public static object Field(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field.GetValue(target);
            }
            return null;
        }

        /// <summary>
        /// Same walk as Field, but a missing name throws, so a renamed MainForm field makes
        /// NewMainForm fail at once.
        /// </summary>
        public static void SetField(object target, string name, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Takes the first method with the right name and argument count, without checking argument
        /// types; inherited protected methods such as OnPaint and OnMouseDown are found too. The
        /// inner exception is rethrown so asserts see the original failure.
        /// </summary>
        public static object Call(object target, string name, params object[] arguments)
        {
            foreach (MethodInfo method in target.GetType().GetMethods(Any))
                if (method.Name == name && method.GetParameters().Length == arguments.Length)
                {
                    try { return method.Invoke(target, arguments); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// A missing field gives null, which fails the cast when T is a value type.
        /// </summary>
        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name);
        }

        /// <summary>
        /// Builds MainForm the way its constructor does up to the licence check: Form's own
        /// constructor, MainForm's field initialisers (the licence family numbers aside, which only
        /// the refused check reads), InitializeComponent and Launch. The window is then shown.
        /// </summary>
        public static MainForm NewMainForm(bool show = true)
        {
            // Each test starts with the same saved window bounds, whatever another test saved.
            foreach (string[] value in new[] { new[] { "MainHeight", "700" }, new[] { "MainWidth", "1000" }, new[] { "MainLeft", "0" }, new[] { "MainTop", "0" } })
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Predator\PFileViewer\Settings", value[0], int.Parse(value[1]));
            // No constructor or field initialiser runs, so every field starts at its default until
            // set below.
            MainForm form = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            // Form's parameterless constructor, run on the existing object, sets up the Form state
            // MainForm's own constructor would have.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(form, null);
            SetField(form, "Copyright", "Copyright © 1994 – 2026 Northwind Labs Ltd. All rights reserved. Version 12.0.3.36");
            // The enum types are nested and private, so their values are parsed by name.
            SetField(form, "X_I_or_V", Enum.Parse(typeof(MainForm).GetNestedType("XrayImageVideoOrDoc", Any), "none"));
            SetField(form, "picClass", Enum.Parse(typeof(MainForm).GetNestedType("PictureClass", Any), "none"));
            SetField(form, "currentFilePath", "");
            SetField(form, "currentFileName", "");
            // Backing field of the CurrentPage auto-property, starting at 1.
            SetField(form, "<CurrentPage>k__BackingField", 1);
            SetField(form, "imgWidthP", 25);
            SetField(form, "imgHeightP", 25);
            SetField(form, "VLCPath", "");
            SetField(form, "MayOpen", true);
            // Makes touching a control from another thread throw, so such a call fails the test.
            Form.CheckForIllegalCrossThreadCalls = true;
            form.AllowTransparency = true;
            // InitializeComponent comes first so the controls exist when Launch runs.
            Call(form, "InitializeComponent");
            Call(form, "Launch");
            if (show)
            {
                form.Show();
                // Handles the messages the show queued, so the window is laid out before the test
                // measures anything.
                Application.DoEvents();
            }
            return form;
        }

        /// <summary>A main form, built as NewMainForm does, that has opened the file.</summary>
        public static MainForm Open(string path)
        {
            MainForm form = NewMainForm();
            // The second argument is the bare file name, which ends up in the window title.
            Call(form, "ReadAndDisplayFile", path, System.IO.Path.GetFileName(path));
            return form;
        }

        /// <summary>Presses, moves and releases the button over the control, as a mouse drag does.</summary>
        public static void Drag(Control control, MouseButtons button, Point from, Point to)
        {
            // One move only, straight to the end point, between press and release.
            Call(control, "OnMouseDown", new MouseEventArgs(button, 1, from.X, from.Y, 0));
            Call(control, "OnMouseMove", new MouseEventArgs(button, 0, to.X, to.Y, 0));
            Call(control, "OnMouseUp", new MouseEventArgs(button, 1, to.X, to.Y, 0));
        }

        public static T Control<T>(MainForm form, string name)
        {
            return Get<T>(form, name);
        }

        public static ToolStripItem Item(MainForm form, string name)
        {
            return Get<ToolStripItem>(form, name);
        }

        /// <summary>What the control paints, as a bitmap.</summary>
        public static Bitmap Snapshot(Control control)
        {
            // Cleared to the control's back colour, then OnPaint is called directly over the whole
            // client area; child controls are not painted.
            Bitmap shot = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.Clear(control.BackColor);
                Call(control, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, control.Size)));
            }
            return shot;
        }

        /// <summary>
        /// Hands the print document a white bitmap per page, sized by PageBounds and kept in the
        /// shared list; the page's Graphics is disposed when the page ends while the bitmap stays.
        /// </summary>
        private class BitmapPrintController : PrintController
        {
            private readonly List<Bitmap> pages;

            public BitmapPrintController(List<Bitmap> pages)
            {
                this.pages = pages;
            }

            public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                Bitmap page = new Bitmap(e.PageBounds.Width, e.PageBounds.Height);
                pages.Add(page);
                Graphics graphics = Graphics.FromImage(page);
                graphics.Clear(Color.White);
                // In a bitmap's Graphics, display units are pixels, so each hundredth of an inch
                // of the page maps to one pixel.
                graphics.PageUnit = GraphicsUnit.Display;
                return graphics;
            }

            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                e.Graphics.Dispose();
            }
        }
    }
}
