/*
 * Declares the callbacks that return an HTTP status code, a response body as text or bytes, and an
 * NCMBException.
 */
using System.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

namespace NCMB {
    /**
     *HTTP通信のためのコールバック
     */
    internal delegate void HttpClientCallback (int statusCode, string responseData, NCMBException e);
    internal delegate void HttpClientFileDataCallback (int statusCode, byte[] responseData, NCMBException e);
}
