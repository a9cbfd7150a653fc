/*
 * Asks for legal consent and raises LegalConsentProvided once it is granted.
 */
using System;

namespace BelsaNex.ClientUnity.Loading {
	public interface ILegalConsentProvider {

		event Action LegalConsentProvided;

		void RequestConsent();
		bool HasLegalConsent();
	}
}
