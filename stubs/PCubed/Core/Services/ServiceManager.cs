// Stand-in for the PCubed client's ServiceManager (the PCubed client library is not on this machine).
using System.Collections.Generic;

namespace MelriLor.Core.Services
{
	public class ServiceManager
	{
		private readonly List<object> m_services = new List<object>();

		internal void Add(object service)
		{
			m_services.Add(service);
		}

		/// <summary>
		/// The registered service of type T, or null.
		/// </summary>
		public T GetService<T>() where T : class
		{
			foreach (object service in m_services)
			{
				T match = service as T;
				if (match != null)
				{
					return match;
				}
			}
			return null;
		}
	}
}
