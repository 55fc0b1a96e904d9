using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;

namespace Obremex.CommonLib.App {
 /// <summary>
 /// 为快速模式缓存数据类
 /// </summary>
 /// <typeparam name="T"></typeparam>
 internal class SmartCacheData<T> {
  //自动缓存的key名称
  public string key;

  //要缓存的数据
  public T data;

  /// <summary>
  /// Both fields start filled so a fresh entry never holds a null key; data is null for reference
  /// types and zero for value types.
  /// </summary>
  public SmartCacheData() {
   key = "";
   data = default(T);
  }
 }
}
