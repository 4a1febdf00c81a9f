/*
 * Empty parameter for entering the login state, which the download state queues behind loading.
 */
using UnityEngine;

internal class LoginStateParam : GameStateParam
{
    public LoginStateParam()
    {
        
    }
}
