// Stand-in for the PlayStation Mobile SDK (PSM): the in-app store. It always answers unpaid.
using System;
using System.Collections.Generic;

namespace Sce.PlayStation.Core.Services
{
	public enum InAppPurchaseCommand { GetProductInfo, Purchase }
	public enum CommonDialogState { None, Running, Finished }
	public enum CommonDialogResult { OK, Canceled, Error }

	public class InAppPurchaseProduct
	{
		internal InAppPurchaseProduct(string label) { Label = label; }
		public string Label { get; }
		public string Price => "---";
		public bool TicketIsValid => false; // no ticket is ever valid here
	}

	public class InAppPurchaseDialog : IDisposable
	{
		Dictionary<string, InAppPurchaseProduct> products = new Dictionary<string, InAppPurchaseProduct>();

		public CommonDialogState State { get; private set; }
		public CommonDialogResult Result { get; private set; }
		public IReadOnlyDictionary<string, InAppPurchaseProduct> ProductInfoList => products;

		/// <summary>
		/// This stub finishes at once and never shows a dialog, unlike PSM, whose store dialog
		/// stays Running until the user finishes.
		/// </summary>
		public void Open(InAppPurchaseCommand command, string[] productLabels)
		{
			State = CommonDialogState.Running;
			if (command == InAppPurchaseCommand.GetProductInfo)
			{
				products = new Dictionary<string, InAppPurchaseProduct>();
				foreach (var l in productLabels ?? Array.Empty<string>())
					if (l != null) products[l] = new InAppPurchaseProduct(l);
				Result = CommonDialogResult.OK;
			}
			else Result = CommonDialogResult.Canceled;
			State = CommonDialogState.Finished;
		}

		public void Dispose() { }
	}
}
