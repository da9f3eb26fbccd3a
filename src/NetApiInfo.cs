/*
 * A plain holder of a request ID, a URL string and Hashtable data.
 */
using UnityEngine;
using System.Collections;


public class NetApiInfo
{
    public int RequestID;
    public string URL { get; set; }
    public Hashtable Data { get; set; }
}
