/*
 * Field-only holders for a store receipt and a validation response.
 */
using UnityEngine;

public class PurchaseReceipt
{
	public string Store;
	public string TransactionID;
	public string Payload;
}

public class SLReceiptValidationResponse
{
	public bool success;
	public int status;
	public string status_message;
	public string receipt;
}
