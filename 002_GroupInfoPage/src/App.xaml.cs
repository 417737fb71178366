using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Diagnostics;
using Microsoft.SharePoint.Client;
using Microsoft.Lync.Model.Extensibility;

namespace GroupInfoPage
{
    public partial class App : Application
    {

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            this.InitializeComponent();


        }

        /// <summary>
        /// RootVisual must be set before registration, because every SL2JS member casts it to
        /// MainPage. "SL2JS" is the name page script uses to reach the object.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MainPage();

            ScriptableClass scriptableObject = new ScriptableClass();
            HtmlPage.RegisterScriptableObject("SL2JS", scriptableObject);
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        // Code to execute if a (new) unhandled exception is caught
        // Note : This will only catch exceptions thrown from the last UI thread based 
        // async operation (which internally calls into the Dispatcher).
        // Unfortunately, due to threading implementations, exceptions thrown in async operations that do NOT
        // call any Dispatcher code will get swallowed by the .Net runtime.
        // Only way to catch them is to wrap up each thread's entry delegate in a try/catch
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                // For production applications this error handling should be replaced with something that will 
                // report the error to the website and stop the application.
                e.Handled = true;
                // Marking the exception handled keeps the app running. Reporting is queued to the
                // dispatcher so the browser call runs on the UI thread.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }

        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and CRLF becomes a literal \n, so the text
                // fits inside the double-quoted script literal below.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", @"\n");

                // The catch keeps a failed report from raising a second unhandled exception.
                System.Windows.Browser.HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }




    }
}
