/*
 * Names the four HTTP methods a connection can send requests with.
 */
using System.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using MiniJSON;

namespace NCMB.Internal
{
    internal enum ConnectType
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
