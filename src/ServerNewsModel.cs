/*
 * Holds one news entry with title, description, server version and redeem code strings.
 */
using System;
using UnityEngine;

[Serializable]
public class ServerNewsModel
{
	public int id;
	public string title;
	public string description;
	public string server_version;
	public string redeem_code;
}
