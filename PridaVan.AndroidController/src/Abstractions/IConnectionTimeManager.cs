/*
 * Contract for the free-connection allowance: ads counted, total and extra allowed time, and a
 * count reset.
 */
using System;


namespace PridaVan.AndroidController.Abstractions
{
    public interface IConnectionTimeManager
    {
        int NumberOfWatchedAds { get; }

        void Reset();
        TimeSpan GetAllowedConnectionTime();

        TimeSpan GetAdditionalConnectionTime();
    }
}
