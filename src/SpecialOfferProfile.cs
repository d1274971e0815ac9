/*
 * Keeps one offer's counts of showings and purchases and the end of its last showing, and turns
 * them to and from a hashtable. The hashtable constructor reuses the id constructor, so the end
 * starts at DateTime.MinValue.
 */
using System;
using System.Collections;

/// <summary>
/// The history of one special offer: how often it was shown, when its last showing ended and how
/// often it was bought.
/// </summary>
public class SpecialOfferProfile {
	private DateTime _lastImpressionEndTime;

	public SpecialOfferProfile(string specialOfferId) {
		SpecialOfferId = specialOfferId;
		_lastImpressionEndTime = DateTime.MinValue;
	}

	public SpecialOfferProfile(Hashtable data) : this(JsonUtil.ExtractString(data, "Id", string.Empty)) {
		ImpressionsCount = JsonUtil.ExtractInt(data, "Impressions", 0);
		PurchasedCount = JsonUtil.ExtractInt(data, "Purchased", 0);
		long ticks = JsonUtil.ExtractLong(data, "LastImpressionEnd");
		// Only a positive tick count replaces MinValue. ToJson writes MinValue as 0 ticks, so an
		// unset end reads back as unset.
		if(ticks > 0) {
			_lastImpressionEndTime = new DateTime(ticks);
		}
	}

	public string SpecialOfferId { get; private set; }

	public int ImpressionsCount { get; set; }

	public int PurchasedCount { get; set; }

	public DateTime LastImpressionEndTime {
		set { _lastImpressionEndTime = value; }
	}

	/// <summary>
	/// Data without an Id gets the empty string here, so that profile is invalid.
	/// </summary>
	public bool IsValid() {
		return !string.IsNullOrEmpty(SpecialOfferId);
	}

	public Hashtable ToJson() {
		Hashtable data = new Hashtable();
		data["Id"] = SpecialOfferId;
		data["Impressions"] = ImpressionsCount;
		data["Purchased"] = PurchasedCount;
		data["LastImpressionEnd"] = _lastImpressionEndTime.Ticks;
		return data;
	}
}
