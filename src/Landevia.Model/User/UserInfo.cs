/*
 * An empty class marked [Serializable] that carries no user data of its own.
 */
using System;

namespace Landevia.Model.User
{
    [Serializable]
    public class UserInfo
    {
    }
}
