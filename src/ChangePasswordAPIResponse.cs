/*
 * Holds the status code and message from a password change response.
 */
using UnityEngine;

class ChangePasswordAPIResponse : APIResponse
{
    public int status = 0;
    public string message;
}
