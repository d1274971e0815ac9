/*
 * Builds a Mission for an income context, either from a MissionConfig or from Hashtable data.
 */
using UnityEngine;
using System.Collections;

public interface IMissionFactory
{
    Mission Create(MissionConfig config,EventContextIncome context);
    Mission Create(Hashtable data,EventContextIncome context);
}
