/*
 * Serializable holder pairing a cash amount with a gold amount.
 */
using System;

[Serializable]
public class Price {
	public int cash;
	public int gold;
}
