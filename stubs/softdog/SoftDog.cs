// Stand-in for the SoftDog (YT) USB dongle driver: this machine has no dongle, so none is found.
namespace Obremex.CommonLib.Hardware
{
    public class SoftDog
    {
        public class YT
        {
            public static bool isExist()
            {
                return false;
            }
        }
    }
}
