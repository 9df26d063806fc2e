/*
 * Forwards the game's transactions and custom events to the deltaDNA analytics SDK. StartSession
 * reads a config flag into a static field, and only when it is true does it subscribe to the
 * transaction tracker's completion events and start the SDK. Every logging and upload method
 * checks the same flag, so before StartSession, or with the flag off, they do nothing. Completed
 * in-app and internal transactions arrive through the two private handlers and become
 * "transaction" game events with products spent and received. Background upload is turned off, and
 * StartFlushData and StopFlushData start and stop a repeating "Upload" call instead.
 */
using System;
using UnityEngine;
using DeltaDNA;

public class DeltaDNAInterface 
{
	/// <summary>
	/// Static, so it is shared by every instance; it stays false until StartSession runs, and each
	/// later StartSession call overwrites it with the current config value.
	/// </summary>
	private static bool isEnabled;

	public DeltaDNAInterface()
	{
	
	}

    public void StartSession(string apiKey, string hashSecret, bool debugMode=false)
    {
		isEnabled = Singleton.DataManager.ConfigManager.Viewer.IsDeltaDNAEnabled();
		if (isEnabled)
		{
			// Transaction event subscription
			Singleton.BIManager.TransactionTracker.OnTransactionInAppComplete += this.OnTransactionInAppComplete;
			// The handlers are added on every StartSession call that finds the flag on, and this
			// class never removes them.
			Singleton.BIManager.TransactionTracker.OnTransactionInternalComplete += this.OnTransactionInternalComplete;
		
        	// configure the DDNA SDK before starting it
        	DDNA.Instance.Settings.BackgroundEventUpload = false;
		    DDNA.Instance.HashSecret = hashSecret;
        	DDNA.Instance.Settings.DebugMode = debugMode;

        	// now you can start the SDK
        	DDNA.Instance.StartSDK(apiKey, "http://collectPLACEHOLDER.deltadna.net/collect/api", "http://engagePLACEHOLDER.deltadna.net");
		}
    }

	/// <summary>
	/// Null transactions are dropped here, because LogIAPTransaction dereferences its argument and
	/// its RealCurrency without checks.
	/// </summary>
	private void OnTransactionInAppComplete( TransactionTracker.TransactionInApp newTransaction )
	{
		if (newTransaction != null)
		{
			this.LogIAPTransaction(newTransaction);
		}
	}

	private void OnTransactionInternalComplete( TransactionTracker.TransactionInternal newTransaction )
	{
		if (newTransaction != null)
		{
			this.LogTransaction(newTransaction);
		}
	}

	public void LogIAPTransaction(TransactionTracker.TransactionInApp transaction)
	{
		if (isEnabled)
		{
			GameEvent newEvent = new GameEvent("transaction");
			newEvent.AddParam("transactionName", transaction.TransactionName);
			newEvent.AddParam("transactionID", transaction.TransactionId);
			newEvent.AddParam("productID", transaction.ProductId);
			newEvent.AddParam("transactionServer", transaction.TransactionServer);
			newEvent.AddParam("transactionReceipt", transaction.TransactionReceipt);
		
			newEvent.AddParam("transactionType", transaction.TransactionType);
			newEvent.AddParam("userLevel", transaction.UserLevel);

			// put real money spent context in CENTS!
			float minorUnitsPerMajorUnit = 0;
			// Picks how many minor units make one major unit so the amount is sent as an integer.
			// JPY 500 stays 500, KWD 1.5 becomes 1500, CLF uses 10000, and any code not listed,
			// such as USD, uses 100.
			switch (transaction.RealCurrency.Type)
			{
				case "BIF":
				case "BYR":
				case "CLP":
				case "CVE":
				case "DJF":
				case "GNF":
				case "ISK":
				case "JPY":
				case "KMF":
				case "KRW":
				case "PYG":
				case "RWF":
				case "UGX":
				case "UYI":
				case "VND":
				case "VUV":
				case "XAF":
				case "XOF":
				case "XPF":
					minorUnitsPerMajorUnit = 1;
					break;
				case "BHD":
				case "IQD":
				case "JOD":
				case "KWD":
				case "LYD":
				case "OMR":
				case "TND":
					minorUnitsPerMajorUnit = 1000;
					break;
				case "CLF":
					minorUnitsPerMajorUnit = 10000;
					break;
				default:
					minorUnitsPerMajorUnit = 100;
					break;
			}

			// Rounded to whole minor units, so a float such as 4.99f times 100 is sent as 499.
			newEvent.AddParam("productsSpent", new Product().SetRealCurrency(transaction.RealCurrency.Type, (int)Math.Round(transaction.RealCurrency.Amount * minorUnitsPerMajorUnit)));

			// Items and currencies are added only when present with a positive count or amount.
			// The productsReceived parameter is still added, possibly as an empty Product,
			// whenever ProductsReceived is non-null.
			if (transaction.ProductsReceived != null)
			{
				Product productReceived = new Product();
				// Set base items
				if (transaction.ProductsReceived.ItemTransaction != null && transaction.ProductsReceived.ItemTransaction.Count > 0)
				{
					for (int i = 0; i < transaction.ProductsReceived.ItemTransaction.Count; ++i)
					{
						TransactionTracker.Item item = transaction.ProductsReceived.ItemTransaction[i];
						productReceived.AddItem(item.ItemName, item.ItemType.ToString(), item.ItemAmount);
					}
				}

				// Set base virtual currency
				if (transaction.ProductsReceived.SoftCurrency != null && transaction.ProductsReceived.SoftCurrency.Amount > 0)
				{
					productReceived.AddVirtualCurrency(transaction.ProductsReceived.SoftCurrency.Name, this.DNACurrencyEnumResolver(transaction.ProductsReceived.SoftCurrency.Type), transaction.ProductsReceived.SoftCurrency.Amount);
				}
				if (transaction.ProductsReceived.HardCurrency != null && transaction.ProductsReceived.HardCurrency.Amount > 0)
				{
					productReceived.AddVirtualCurrency(transaction.ProductsReceived.HardCurrency.Name, this.DNACurrencyEnumResolver(transaction.ProductsReceived.HardCurrency.Type), transaction.ProductsReceived.HardCurrency.Amount);
				}

				// Add to received params
				newEvent.AddParam("productsReceived", productReceived);
			}

			// Record the transaction as a Delta DNA game event
			DDNA.Instance.RecordEvent(newEvent);
		}
	}

	public void LogTransaction(TransactionTracker.TransactionInternal transaction)
	{
		if (isEnabled)
		{
			GameEvent newEvent = new GameEvent("transaction");
			newEvent.AddParam("transactionName", transaction.TransactionName);
			newEvent.AddParam("productID", transaction.ProductId);
			newEvent.AddParam("transactionType", transaction.TransactionType);
			newEvent.AddParam("userLevel", transaction.UserLevel);

			// Here productsSpent carries only soft and hard currency, and it is added even when
			// both are missing or zero.
			if (transaction.ProductsSpend != null)
			{
				Product productSpent = new Product();
				if (transaction.ProductsSpend.SoftCurrency != null && transaction.ProductsSpend.SoftCurrency.Amount > 0)
				{
					productSpent.AddVirtualCurrency(transaction.ProductsSpend.SoftCurrency.Name, this.DNACurrencyEnumResolver(transaction.ProductsSpend.SoftCurrency.Type), transaction.ProductsSpend.SoftCurrency.Amount);
				}
				if (transaction.ProductsSpend.HardCurrency != null && transaction.ProductsSpend.HardCurrency.Amount > 0)
				{
					productSpent.AddVirtualCurrency(transaction.ProductsSpend.HardCurrency.Name, this.DNACurrencyEnumResolver(transaction.ProductsSpend.HardCurrency.Type), transaction.ProductsSpend.HardCurrency.Amount);
				}
				
				newEvent.AddParam("productsSpent", productSpent);
			}

			// Every Products starts with an empty item list, so a transaction that received only
			// currency has a count of zero here.
			if (transaction.ProductsReceived != null && transaction.ProductsReceived.ItemTransaction.Count > 0)
			{
				// Only received items are sent for internal transactions; any currency received is
				// not included.
				Product productReceived = new Product();
				
				for (int i = 0; i < transaction.ProductsReceived.ItemTransaction.Count; ++i)
				{
					TransactionTracker.Item item = transaction.ProductsReceived.ItemTransaction[i];
					productReceived.AddItem(item.ItemName, item.ItemType.ToString(), item.ItemAmount);
				}
				
				newEvent.AddParam("productsReceived", productReceived);
			}

			// Record the transaction as a Delta DNA game event
			DDNA.Instance.RecordEvent(newEvent);
		}
	}

    public void LogEvent(string eventName, params string[] parameters)
	{
		if (isEnabled)
		{
			GameEvent gameEvent = new GameEvent(eventName);
			// Parameters are read as name, value pairs, and integer division drops an unpaired
			// last entry, so ("a","1","b") adds only a=1.
			for(int i = 0; i < parameters.Length/2 ; ++i)
			{
				gameEvent.AddParam(parameters[2*i], parameters[2*i + 1]);
			}

			DDNA.Instance.RecordEvent(gameEvent);
		}
    }

	/// <summary>
	/// Maps the tracker's currency type to the type string sent with each virtual currency; any
	/// other value is sent as NON_RESOLVED.
	/// </summary>
	private string DNACurrencyEnumResolver(TransactionTracker.VirtualCurrency.EVirtualCurrencyType type)
	{

		switch (type)
		{
			case TransactionTracker.VirtualCurrency.EVirtualCurrencyType.CURRENCY_SOFT:
				return "GRIND";

			case TransactionTracker.VirtualCurrency.EVirtualCurrencyType.CURRENCY_HARD:
				return "PREMIUM";

			default:
				return "NON_RESOLVED";
		}
	}

	public void StartFlushData()
	{
		// The IsInvoking check keeps a second call from scheduling another repeating Upload
		// alongside the first. The start delay and repeat rate come from the SDK settings.
		if (isEnabled && !DDNA.Instance.IsInvoking("Upload"))
		{
			DDNA.Instance.InvokeRepeating("Upload", DDNA.Instance.Settings.BackgroundEventUploadStartDelaySeconds, DDNA.Instance.Settings.BackgroundEventUploadRepeatRateSeconds);
		}
	}
	
	public void StopFlushData()
	{
		if (isEnabled)
		{
        	// Cancels the repeating Upload that StartFlushData scheduled; calling StartFlushData
        	// again schedules it anew.
        	DDNA.Instance.CancelInvoke("Upload");
		}
	}
}
