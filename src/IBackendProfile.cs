/*
 * A comparable backend profile that returns its private and its public data as Hashtables.
 */
using UnityEngine;
using System.Collections;
using System;

public interface IBackendProfile : IComparable
{    
    Hashtable GetPrivateData();    
    Hashtable GetPublicData();
}
