/*
 * Plain data holder with four string codes, each empty by default, and an expiry date.
 */
using System;

namespace Obremex.CommonLib.App.Cryptography
{
 public class RSAData
 {
  public string MachineCode = "";
  public string ProductCode = "";
  public string SerialNumber = "";
  public string ModuleCode = "";
  public DateTime ExpireDate;
 }
}
