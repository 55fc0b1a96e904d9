using System;
using System.Net.NetworkInformation;
using System.Text;
using Obremex.CommonLib.App;

namespace Obremex.CommonLib.Hardware
{
    /// <summary>
    /// 本机的机器码：由计算机名和第一块物理网卡的地址算出
    /// </summary>
    public class MachineCode
    {
        /// <summary>
        /// Computed on first access and cached for the process lifetime. Later adapter changes are
        /// not picked up.
        /// </summary>
        private static MachineCodeEntity _entity;

        public static MachineCodeEntity Entity
        {
            get
            {
                if (_entity == null)
                    _entity = Read();
                return _entity;
            }
        }

        private static MachineCodeEntity Read()
        {
            StringBuilder sb = new StringBuilder(Environment.MachineName);
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Skips loopback and adapters whose address is empty or all zeros. The first
                    // other adapter wins, so the result depends on enumeration order.
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    string mac = nic.GetPhysicalAddress().ToString();
                    if (!string.IsNullOrEmpty(mac) && mac.Trim('0').Length > 0)
                    {
                        sb.Append(mac);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
            }
            MachineCodeEntity e = new MachineCodeEntity();
            e.Type = "MAC";
            e.Code = "1";
            e.MachineCode = Obremex.CommonLib.App.Cryptography.MD5.Encrypt16(sb.ToString());
            return e;
        }
    }
}
