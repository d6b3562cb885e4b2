/*
 * A Windows service shell whose start and stop handlers do nothing, named Service1 by its
 * designer.
 */
using System.ServiceProcess;
using log4net;

namespace PrintServer
{
    public partial class PrintService : ServiceBase
    {
        public PrintService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
        }

        protected override void OnStop()
        {
        }
    }
}
