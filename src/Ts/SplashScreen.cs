using System;
using System.Runtime.InteropServices;

namespace Ts
{
	/// <summary>
	/// s_pThis starts out null, and nothing assigns it.
	/// </summary>
	public abstract class CSplashScreenInferace : IDisposable
	{
		public static CSplashScreenInferace s_pThis;

		public abstract void Open();

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		static CSplashScreenInferace()
		{
			s_pThis = null;
		}
	}

	public class SetSplashSceen : IDisposable
	{
		public unsafe SetSplashSceen(CSplashScreenInferace screen)
		{
			// Hands the splash implementation to native state reached through the pointer from
			// GetApplication, at offset 36.
			Module1.SetSplashScreen((SplashScreenHandle*)((long)Module1.GetApplication() + 36L), screen);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public class ShowSplashScreen : IDisposable
	{
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
