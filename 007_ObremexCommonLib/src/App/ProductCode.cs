/*
 * Exposes three product code strings as public static fields.
 */
using System;

namespace Obremex.CommonLib.App
{
 public class ProductCode
 {
  public ProductCode() {
  }

  public static String DynamicIP = "DynamicIP";
  public static String HostHelper = "HostsHelper";
  public static String DNSHelper = "DNSHelper";
 }
}
