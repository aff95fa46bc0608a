/*
 * Holds the package GUID string and the command-set GUID, the latter also parsed once into a
 * static Guid.
 */
using System;

namespace GuduSoft.ppforvs
{
    static class GuidList
    {
        public const string guidPkgppforvs = "31c38606-5432-44da-b868-aef910200572";

        public const string guidPackageCmdSetppforvsString = "2089346b-eb20-4548-9b5f-45c00567d2a8";
        public static readonly Guid guidPackageCmdSetppforvs = new Guid(guidPackageCmdSetppforvsString);
    };
}
