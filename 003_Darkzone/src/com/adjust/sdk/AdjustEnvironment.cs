/*
 * Selects whether the Adjust SDK runs against Sandbox or Production.
 */
namespace com.adjust.sdk
{
    public enum AdjustEnvironment {
        Sandbox,
        Production
    }
}
