/*
 * Calls three advapi32 registry functions through P/Invoke: opening a subkey of a predefined root
 * with the AllAccess mask, redirecting a predefined root to another open key, and closing a key.
 * The Win32 return codes are discarded.
 */
namespace TxEuOlpUtil
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Summary description for Registry
	/// </summary>
	internal class COlpUtilRegistry
	{
		internal static readonly UIntPtr HkeyClassesRoot	= (UIntPtr) 0x80000000u;
		internal static readonly UIntPtr HkeyCurrentUser	= (UIntPtr) 0x80000001u;
		internal static readonly UIntPtr HkeyLocalMachine	= (UIntPtr) 0x80000002u;
		internal static readonly UIntPtr HkeyUsers			= (UIntPtr) 0x80000003u;

		/// <summary>
		/// Passed as the desired access mask to RegOpenKeyExW.
		/// </summary>
		private const uint AllAccess						= ((uint) 983103);

		[DllImport("advapi32.dll", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		private static extern int RegOpenKeyExW(UIntPtr key, string subkey, uint options, uint desiredSam, out IntPtr openedKey);

		[DllImport("advapi32.dll", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		private static extern int RegOverridePredefKey(UIntPtr key, IntPtr newKey);

		[DllImport("advapi32.dll", CharSet=CharSet.Unicode, ExactSpelling=true, SetLastError=true)]
		private static extern int RegCloseKey(IntPtr key);

		/// <summary>
		/// Returns the handle that RegOpenKeyExW places in its out parameter.
		/// </summary>
		internal static IntPtr OpenRegistryKey(UIntPtr key, string path)
		{
			IntPtr ret		= IntPtr.Zero;
			uint nDesiredSam = AllAccess;
			RegOpenKeyExW(key, path, 0, nDesiredSam, out ret);
			return ret;
		}

		internal static void OverrideRegistryKey(UIntPtr key, IntPtr newKey)
		{
			RegOverridePredefKey(key, newKey);
		}

		internal static void CloseRegistryKey(IntPtr key)
		{
			RegCloseKey(key);
		}
	}
}
