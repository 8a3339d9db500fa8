// Stand-in for the PCubed client's User (the PCubed server is not on this machine).
using System.Collections.Generic;

namespace MelriLor.PCubed
{
	public class User
	{
		internal User(long pcubedId)
		{
			PCubedID = pcubedId;
			AllAuthServices = new List<UserAuthService>();
		}

		public long PCubedID { get; }

		public List<UserAuthService> AllAuthServices { get; }

		public bool HasAuthService(string type)
		{
			return AllAuthServices.Exists(service => service.Type == type);
		}
	}
}
