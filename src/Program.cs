/*
 * Starts the viewer as a single instance: a named mutex built from the assembly's Guid attribute
 * turns away a second launch. Next, an embedded GroupDocs license is decrypted from two resources
 * and applied. Last, the main form is opened modally. A license failure only shows a message, and
 * startup goes on. Launch errors are shown in a message box, and a FileLoadException that reaches
 * the outer handler is also written to the Application event log.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace PFileViewer
{
    static class Program

    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Indexing [0] requires the assembly to carry a GuidAttribute; otherwise this throws
            // before any mutex exists.
            var GUIDString = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value;
            // The Global\ prefix puts the mutex name in the machine-wide namespace, so instances
            // in other user sessions also see it.
            using (Mutex mutex_lanvatro_upgrade = new Mutex(false, "Global\\" + GUIDString))
            {
                // A zero timeout tests ownership without blocking; false means another process
                // already holds the mutex.
                if (!mutex_lanvatro_upgrade.WaitOne(0, false))
                {
                    MessageBox.Show("Orvanta FileViewer is already running.");
                    return;
                }
                try
                {
                    //Import Groupdocs license.
                    try
                    {
                        // Manifest resource names combine the default namespace with the file
                        // name; both the license data and the key come from the assembly itself.
                        using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PFileViewer.GD.txt"))
                        {
                            byte[] byte_array = new byte[stream.Length];
                            stream.Read(byte_array, 0, (int)stream.Length);
                            using (Stream input_stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("PFileViewer.Key.txt"))
                            {
                                byte[] key_array = new byte[input_stream.Length];
                                input_stream.Read(key_array, 0, (int)input_stream.Length);
                                // The data and the key are combined into the license bytes, which
                                // are wrapped in a stream for SetLicense.
                                using (MemoryStream stream2 = new MemoryStream(GroupdocsCrypt.EncryptDecryptLicense(byte_array, key_array)))
                                { 
                                    GroupDocs.Viewer.License lic = new GroupDocs.Viewer.License();
                                    lic.SetLicense(stream2);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This failure does not end startup; the form is still launched below.
                        MessageBox.Show("Error: The Groupdocs component crashed: " + ex.ToString());
                    } //End of importing Groupdocs license.
               
                    try //Launch program
                    {
                        // Both calls must come before any form is created;
                        // SetCompatibleTextRenderingDefault throws once a window exists.
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);

                        // Only args[0] is handed to MainForm; further arguments are ignored.
                        if (args.Length >= 1)
                        {
                            MainForm Form_MainForm = new MainForm(args[0]);
                            // If the form did not initialize, Main returns and disposing the mutex
                            // ends the single-instance hold.
                            if (Form_MainForm.bool_initialized)
                            {
                                // ShowDialog runs its own message loop and blocks until the form
                                // closes, so the mutex stays held for the whole session.
                                Form_MainForm.ShowDialog();
                            }
                        }
                        else
                        {
                            MainForm Form_MainForm = new MainForm();
                            if (Form_MainForm.bool_initialized)
                            {
                                Form_MainForm.ShowDialog();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Orvanta File Viewer could not launch. Please make sure that Orvanta DNC and/or Orvanta PDM is installed and licensed. If a DNC/PDM license is available but the problem persists, contact Orvanta Software for assistance. " + ex.ToString());
                    } //End of program launching
                }
                catch (FileLoadException exc)
                {
                    using (EventLog eLog = new EventLog("Application"))
                    {
                        eLog.Source = "Application";
                        // The entry uses event ID 101 and category 1.
                        eLog.WriteEntry(exc.ToString(), EventLogEntryType.Error, 101, 1);
                    }
                    MessageBox.Show(exc.ToString());
                }
            }
        }
    }
}
