namespace Obremex.CommonLib.App {
 /// <summary>
 /// 序列号包含的机器码类型及机器码
 /// </summary>
 public class MachineCodeEntity {
  /// <summary>
  /// 机器码类型
  /// </summary>
  public string Type { get; set; }

  /// <summary>
  /// 机器吗版本
  /// </summary>
  public string Code { get; set; }

  /// <summary>
  /// 机器码
  /// </summary>
  public string MachineCode { get; set; }

  /// <summary>
  /// All three properties stay null until set; nothing here fills defaults.
  /// </summary>
  public MachineCodeEntity() {
  }
 }
}
