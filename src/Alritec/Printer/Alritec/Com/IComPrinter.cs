/*
 * Declares a COM-visible interface whose four methods all take or return strings.
 */
using System;
using System.Runtime.InteropServices;
namespace Alritec.Printer.Alritec.Com 
{
	/// <summary>
	/// Changing this Guid or any DispId breaks COM clients already bound to them.
	/// </summary>
	[ComVisible(true), Guid("226ACA7C-D7B1-49AB-A2D3-1A406CCF66DD")]
	public interface IComPrinter
	{
		[DispId(1)]
		string Initialize();
		
		[DispId(2)]
		string Dispose();
		
		[DispId(3)]
		string BusinessProcess(string param);
		[DispId(4)]
		string HzxxbEncrypt(string param);

	}
}
