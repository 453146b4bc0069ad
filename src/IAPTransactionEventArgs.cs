/*
 * Carries no data; IAPTransaction.Raise sends a new one with onPurchasing.
 */
using System;

public class IAPTransactionEventArgs : EventArgs
{
}
