using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace PADeviceCommanderService
{
    /// <summary>
    /// The devices commander service: frmMain does the work, so the service runs it on a thread of
    /// its own with a message loop, and closes it when the service stops.
    /// </summary>
    public class srvMain : ServiceBase
    {
        private Thread FormThread;
        private frmMain _frmMain;

        public srvMain()
        {
            this.AutoLog = false;
            this.ServiceName = "CalviTro Devices Commander Service";
        }

        protected override void OnStart(string[] args)
        {
            ManualResetEvent _FormCreated = new ManualResetEvent(false);
            FormThread = new Thread(() =>
            {
                _frmMain = new frmMain();
                _frmMain.Load += delegate { _FormCreated.Set(); };
                Application.Run(_frmMain);
            });
            FormThread.SetApartmentState(ApartmentState.STA);
            FormThread.IsBackground = true;
            FormThread.Start();
            _FormCreated.WaitOne();
        }

        protected override void OnStop()
        {
            if (_frmMain != null)
            {
                _frmMain.Invoke(new MethodInvoker(_frmMain.Close));
                FormThread.Join(5000);
                _frmMain = null;
            }
        }
    }
}
