// Stand-in for DllRegister.DicomObjects, which registered the DicomObjects COM server. The managed
// DicomObjects replacement needs no registration, so Register does nothing.
namespace DllRegister
{
    public static class DicomObjects
    {
        public static void Register()
        {
        }
    }
}
