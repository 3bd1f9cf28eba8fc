using System.Collections.Generic;

namespace GoogleMobileAds.Common.Mediation.InMobi
{
    /// <summary>
    /// Defines a client for getting GDPR consent from ad partners.
    /// </summary>
    ///
    /// <remarks>
    /// Ad partners may pass this information to their GDPR consent management
    /// systems.
    /// </remarks>
    public interface IInMobiClient
    {
        /// <summary>
        /// Update GDPR consent information.
        /// </summary>
        ///
        /// <remarks>
        /// For plugin developer use only.
        /// </remarks>
        void UpdateGDPRConsent(Dictionary<string, string> consentObject);
    }
}
