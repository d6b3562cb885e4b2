// Stand-in for the MW_URD_R310 film-card reader SDK (namespace MWIC). No reader is present here:
// Init fails and icdev stays 0, so the program counts film in its local file.
namespace MWIC
{
    public static class MW_URD_R310
    {
        /// <summary>Reader handle; greater than 0 only when a reader was opened.</summary>
        public static int icdev = 0;

        public static bool Init()
        {
            return false;
        }

        public static bool GetStatus()
        {
            return false;
        }

        public static int GetCounter()
        {
            return 0;
        }

        public static bool CheckPassword(string password)
        {
            return false;
        }

        public static string ReadData8(int offset)
        {
            return string.Empty;
        }

        public static string ReadData16(int offset)
        {
            return string.Empty;
        }

        public static bool WriteData8(int offset, string data)
        {
            return false;
        }

        public static bool WriteData16(int offset, string data)
        {
            return false;
        }

        public static void Beep(int time)
        {
        }
    }
}
