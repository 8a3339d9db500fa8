// Stand-in for the in-app store's StoreManager: only its sales, started and ended by the host
// (the store and billing services are not on this machine; nothing is sold).
using System;
using System.Collections.Generic;
using MelriLor.Core;

namespace MelriLor.Store
{
	public class StoreManager : Singleton<StoreManager>
	{
		public static event Action<SaleInformation> SaleEnabled;

		public static event Action<SaleInformation> SaleDisabled;

		public List<SaleInformation> ActiveSales { get; } = new List<SaleInformation>();

		public void StartSale(SaleInformation sale)
		{
			ActiveSales.Add(sale);
			if (SaleEnabled != null)
			{
				SaleEnabled(sale);
			}
		}

		/// <summary>
		/// Ends the sale if it is active.
		/// </summary>
		public void EndSale(SaleInformation sale)
		{
			if (ActiveSales.Remove(sale) && SaleDisabled != null)
			{
				SaleDisabled(sale);
			}
		}
	}
}
