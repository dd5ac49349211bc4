/*
 * Carries a numeric code with a message string.
 */
using System;

[Serializable]
public class MessageModel {
    public int code;
    public string message;
}
