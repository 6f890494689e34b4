/*
 * Carries a status, a message and three long amounts read from an API reply.
 */
using UnityEngine;

internal class GetCallAPIResponse : APIResponse
{
    public int status;
    public string message;
    public long callValue;
    public long raiseValue;
    public long playerChip;
}
