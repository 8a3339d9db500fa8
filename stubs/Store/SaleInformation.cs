// Stand-in for the store's SaleInformation, one running sale (the store service is not on this machine).
namespace MelriLor.Store
{
	public class SaleInformation
	{
		public SaleInformation(string id)
		{
			Id = id;
		}

		public string Id { get; }
	}
}
