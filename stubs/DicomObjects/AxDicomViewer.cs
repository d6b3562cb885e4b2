// Stand-in for the DicomObjects ActiveX viewer (AxDicomObjects.AxDicomViewer), which cannot be had
// here: a plain control with what the designer sets; the ActiveX state is accepted and ignored.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxDicomObjects
{
    public class AxDicomViewer : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
