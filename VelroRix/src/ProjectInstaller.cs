/*
 * Registers a Windows service that runs as LocalSystem and starts automatically, and also starts
 * and stops that service around install and uninstall. The constructor builds a process installer
 * and a service installer and adds both to Installers, which the install framework then runs.
 * After install, the service is started and awaited. Before uninstall, it is stopped and awaited,
 * but only if it is running or paused. In both hooks an InvalidOperationException or timeout shows
 * an error box instead of propagating, and the controller is closed afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Windows.Forms;

namespace VelroRix
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private IContainer components;
        private ServiceProcessInstaller serviceProcessInstaller;
        private ServiceInstaller serviceInstaller;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the account, names, description and start mode are set here. Username and Password
        /// are left null because LocalSystem needs no credentials.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller = new ServiceProcessInstaller();
            this.serviceInstaller = new ServiceInstaller();
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            // 
            // serviceInstaller
            // 
            this.serviceInstaller.Description = "I am just an Agent!";
            this.serviceInstaller.DisplayName = "CalviTro Devices Commander Service Agent";
            this.serviceInstaller.ServiceName = "CalviTro Devices Commander Service Agent";
            this.serviceInstaller.StartType = ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new Installer[] {
            this.serviceProcessInstaller,
            this.serviceInstaller});
        }

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            // The controller finds the service by this string, so it must equal the ServiceName
            // given to the service installer above.
            ServiceController sc = new ServiceController("CalviTro Devices Commander Service Agent");
            Application.DoEvents();

            try
            {
                Application.DoEvents();
                sc.Start();
                Application.DoEvents();
                // The installer waits at most 30 seconds for Running: a service that fails in its
                // start routine ends Stopped, and the wait then throws TimeoutException.
                sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                Application.DoEvents();
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ServiceProcess.TimeoutException)
            {
                // Exceptions other than these two types are not caught and propagate out of the
                // install step.
                Application.DoEvents();
                MessageBox.Show("Error, 'CalviTro Devices Commander Service Agent' can not start automatically. Please start the Service manually.", "Starting CalviTro Devices Commander Service Agent", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.DoEvents();
            }
            finally
            {
                // In finally, so the controller's handle is released whether starting succeeded,
                // failed or threw an uncaught exception.
                sc.Close();
            }
        }

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            ServiceController sc = new ServiceController("CalviTro Devices Commander Service Agent");
            Application.DoEvents();

            // Stopped or pending states skip the stop attempt, and uninstall carries on without
            // waiting.
            if ((sc.Status == ServiceControllerStatus.Paused) || (sc.Status == ServiceControllerStatus.Running))
            {
                try
                {
                    Application.DoEvents();
                    sc.Stop();
                    Application.DoEvents();
                    // Uninstall waits at most 30 seconds for Stopped, then throws TimeoutException.
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    Application.DoEvents();
                }
                catch (Exception ex) when (ex is InvalidOperationException || ex is System.ServiceProcess.TimeoutException)
                {
                    Application.DoEvents();
                    MessageBox.Show("Error, 'CalviTro Devices Commander Service Agent' can not stop automatically. Please stop the Service manually.", "Stopping CalviTro Devices Commander Service Agent", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.DoEvents();
                }
            }
            // Reached on every path, including after a caught stop failure.
            sc.Close();
        }
    }
}
