/*
 * Pairs a product name with a code; ToString returns only the name.
 */
using System;

namespace Obremex.CommonLib.App
{
 public class ProductData
 {
  public String Name = "";
  public String Code = "";

  public override String ToString() {
   return Name;
  }
 }
}
