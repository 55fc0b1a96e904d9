/*
 * Compiles C# source text into an in-memory library with CodeDOM, then calls into it by
 * reflection. LoadCodeFromFile reads a file and passes the text to LoadCode. LoadCode always
 * references System.dll, adds the assemblies listed in a //ReferenceBegin ... //ReferenceEnd
 * comment block inside the source, and stores the CompilerResults in a new wrapper. The other
 * methods look up types by namespace plus class name in that compiled assembly, so they only work
 * on an object returned by LoadCode. Most failures along the way yield null or false.
 */
using Microsoft.CSharp;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Obremex.CommonLib.App {

 public class CSharpAssembly {
  /// <summary>
  ///  编译后结果
  /// </summary>
  private CompilerResults cr;

  /// <summary>
  /// 通过指定文件载入类方式
  /// </summary>
  /// <param name="filename">文件名称</param>
  /// <returns></returns>
  public static CSharpAssembly LoadCodeFromFile(string filename,string reference_folder) {
   // A missing file gives null, just as empty code does in LoadCode.
   if (!System.IO.File.Exists(filename)) {
    return null;
   }

   return LoadCode(Obremex.CommonLib.IO.File.readEntireFileContent(filename),reference_folder);
  }

  /// <summary>
  /// 从代码动态创建程序集
  /// </summary>
  /// <param name="cs_code"></param>
  /// <returns></returns>
  public static CSharpAssembly LoadCode(string cs_code,string reference_folder) {
   // Null or empty source returns null before any compiler is created.
   if (string.IsNullOrEmpty(cs_code)) {
    return null;
   }

   //创建编译器实例
   CSharpCodeProvider cscp = new CSharpCodeProvider();
   //创建动态代码生成的编译参数(这些是大概会用到的):
   CompilerParameters cparam = new CompilerParameters();

   //引用 GAC 中的程序集
   cparam.ReferencedAssemblies.Add("System.dll");

   //获取引用
   string reference = RegexHelper.MatchOnceSingleLine(cs_code,@"(?<=//ReferenceBegin)(.*?)(?=//ReferenceEnd)");
   // The pattern takes the text between the two marker comments. A missing or empty block leaves
   // System.dll as the only reference.
   if (!string.IsNullOrEmpty(reference)) {
    // Each "//" inside the block starts one reference name that runs to the end of its line, e.g.
    // "//System.Xml.dll" yields "System.Xml.dll".
    MatchCollection list = RegexHelper.MatchMultiLine(reference,@"(?<=//)(.*)");

    foreach (Match match in list) {
     // Entries that are empty after removeControlChar are skipped.
     string reference_data = StringHelper.removeControlChar(match.Value);

     if (!string.IsNullOrEmpty(reference_data)) {

      //自定义引用
      if (reference_data.StartsWith("Custom:")) {
       // Replace removes every "Custom:" in the entry, not only the prefix. For example,
       // "Custom:My.dll" with reference_folder "lib" becomes "lib\My.dll".
       reference_data = reference_data.Replace("Custom:","");

       //拼接自定义引用文件路径
       string assembly_path = string.Format("{0}\\{1}",reference_folder,reference_data);

       cparam.ReferencedAssemblies.Add(assembly_path);
      } else {
       //系统引用
       cparam.ReferencedAssemblies.Add(reference_data);
      }

     }
    }
   }

   //不生成可执行文件
   cparam.GenerateExecutable = false;
   //将输出保存到内存缓冲区
   cparam.GenerateInMemory = true;

   // The wrapper is created before compiling so that its private cr field can be filled here.
   CSharpAssembly csa = new CSharpAssembly();

   //编译代码：
   csa.cr = cscp.CompileAssemblyFromSource(cparam,cs_code);

   //错误信息：
   if (csa.cr.Errors.HasErrors) {
    // Every entry in Errors is logged, warnings included. Null is returned, so a caller never
    // receives a wrapper around a failed compile.
    Log.OutputError("编译错误：");

    foreach (CompilerError err in csa.cr.Errors) {
     Log.OutputError(err.ErrorText);
    }

    return null;
   }

   return csa;
  }

  /// <summary>
  /// 创建对象实例
  /// </summary>
  /// <param name="namespaceName"></param>
  /// <param name="className"></param>
  public object CreateInstance(string namespaceName,string className) {
   // cr is set only inside LoadCode, so a wrapper made with the default constructor returns null
   // here.
   if (cr == null) {
    return null;
   }

   //创建程序集实例 
   return cr.CompiledAssembly.CreateInstance(namespaceName + "." + className);
  }

  /// <summary>
  /// 运行指定的成员方法
  /// </summary>
  /// <param name="instance">想要调用方法的对象实例</param>
  /// <param name="methodName">方法名称</param>
  /// <param name="parameters">给指定方法的参数</param>
  /// <returns></returns>
  public object RunMethod(object instance,string methodName,object[] parameters) {
   if (cr == null) {
    return null;
   }

   if (instance == null) {
    return null;
   }

   //通过实例获得方法
   MethodInfo methodInfo = instance.GetType().GetMethod(methodName);
   // GetMethod matches public methods by name only. A name with several overloads throws
   // AmbiguousMatchException instead of reaching this check.
   if (methodInfo == null) {
    return null;
   }

   // A void method also returns null, so a null result does not by itself mean the lookup failed.
   return methodInfo.Invoke(instance,parameters);
  }

  /// <summary>
  /// 在指定类中运行静态方式函数
  /// </summary>
  /// <param name="namespaceName"></param>
  /// <param name="className"></param>
  /// <param name="methodName"></param>
  /// <param name="parameters"></param>
  /// <returns></returns>
  public object RunMethod(string namespaceName,string className,string methodName,object[] parameters) {
   // Static methods are invoked without an instance; other methods get a new instance of the class.
   if (cr == null) {
    return null;
   }

   // The full name is built as namespace + "." + class, e.g. "Demo" and "Calc" give "Demo.Calc".
   Type type = cr.CompiledAssembly.GetType(namespaceName + "." + className);
   if (type == null) {
    return null;
   }

   //通过类型获得方法
   MethodInfo methodInfo = type.GetMethod(methodName);
   if (methodInfo == null) {
    return null;
   }

   //创建程序集实例 
   object instance = methodInfo.IsStatic ? null : CreateInstance(namespaceName,className);
   // This stops an instance method from being invoked with a null target.
   if (!methodInfo.IsStatic && instance == null) {
    return null;
   }

   return methodInfo.Invoke(instance,parameters);
  }

  /// <summary>
  /// 查看指定方法是否存在
  /// </summary>
  /// <param name="namespaceName"></param>
  /// <param name="className"></param>
  /// <param name="methodName"></param>
  /// <returns></returns>
  public bool MethodIsExist(string namespaceName,string className,string methodName) {
   if (cr == null) {
    return false;
   }

   // This repeats RunMethod's type and method lookup, so true means RunMethod will find the method
   // by that name.
   Type type = cr.CompiledAssembly.GetType(namespaceName + "." + className);
   if (type == null) {
    return false;
   }

   //通过类型获得方法
   MethodInfo methodInfo = type.GetMethod(methodName);
   if (methodInfo == null) {
    return false;
   }

   return true;
  }
 }
}
