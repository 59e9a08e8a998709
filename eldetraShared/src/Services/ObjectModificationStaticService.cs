/*
 * Sets the Selected flag on each EKU of a certificate template request, based on CA type and
 * template type. ResetCAReqEKUsToTemplateTypeDefaults first selects every EKU except Any and then
 * applies SetCAReqEKUs. Some branches change only the EKUs they name, so the others keep the flags
 * left by the reset, or their earlier flags when SetCAReqEKUs is called alone.
 */
using eldetra.Shared.Models;

namespace eldetra.Shared.Services;
public static class ObjectModificationStaticService
{

  /// <summary>
  /// Reset the cert templates request certificate ekus to the default value
  /// </summary>
  public static void ResetCAReqEKUsToTemplateTypeDefaults(CACertTemplateReqModel defaultCertTemplate, string caType)
  {

    SelectEveryEKUExceptAny(defaultCertTemplate);
    SetCAReqEKUs(defaultCertTemplate, caType);

  }

  /// <summary>
  /// Set the cert templates request certificate ekus
  /// </summary>
  public static void SetCAReqEKUs(CACertTemplateReqModel defaultCertTemplate, string caType = "")
  {

    // A RootCA CA type takes precedence over any template type, and the comparison is ordinal and
    // case-sensitive.
    if (!string.IsNullOrWhiteSpace(caType) && caType.Equals("RootCA"))
    {
      SelectEveryEKUExceptAny(defaultCertTemplate);
    }
    else if (defaultCertTemplate.CATemplateType.Equals("Smart Card Template"))
    {
      // Smart card templates turn on smart card logon, client authentication, code signing,
      // IPSECUSERNEKU and KDCAuthForDCsEKU, and turn off server authentication and Any; other EKUs
      // are left unchanged.
      foreach (EKUModel model in defaultCertTemplate.EKUs)
      {
        if (model.Oid.Equals(ELDETRAConstants.SmartCardLogonEKU.Oid))
        {
          model.Selected = true;
        }

        if (model.Oid.Equals(ELDETRAConstants.CLIENTAUTHENTICATIONEKU.Oid))
        {
          model.Selected = true;
        }

        if (model.Oid.Equals(ELDETRAConstants.SERVERAUTHENTICATIONEKU.Oid))
        {
          model.Selected = false;
        }

        if (model.Oid.Equals(ELDETRAConstants.CODESIGNINGEKU.Oid))
        {
          model.Selected = true;
        }

        if (model.Oid.Equals(ELDETRAConstants.IPSECUSERNEKU.Oid))
        {
          model.Selected = true;
        }

        if (model.Oid.Equals(ELDETRAConstants.KDCAuthForDCsEKU.Oid))
        {
          model.Selected = true;
        }

        if (model.Oid.Equals(ELDETRAConstants.AnyEKU.Oid))
        {
          model.Selected = false;
        }
      }
    }
    else if (defaultCertTemplate.CATemplateType.Equals("SCEP Template"))
    {
      // SCEP templates select every EKU except smart card logon and Any, so this branch sets every
      // entry.
      foreach (EKUModel model in defaultCertTemplate.EKUs)
      {
        if (model.Oid.Equals(ELDETRAConstants.SmartCardLogonEKU.Oid))
        {
          model.Selected = false;
        }
        else if (model.Oid.Equals(ELDETRAConstants.AnyEKU.Oid))
        {
          model.Selected = false;
        }
        else
        {
          model.Selected = true;
        }
      }
    }
    else if (defaultCertTemplate.CATemplateType.Equals("Subordinate CA Template"))
    {
      // Subordinate CA templates get the same selection as a root CA.
      SelectEveryEKUExceptAny(defaultCertTemplate);
    }
    else
    {
      // Any other template type only clears smart card logon, KDCAuthForDCsEKU and Any, and every
      // other EKU keeps its flag.
      foreach (EKUModel model in defaultCertTemplate.EKUs)
      {
        if (model.Oid.Equals(ELDETRAConstants.SmartCardLogonEKU.Oid))
        {
          model.Selected = false;
        }

        if (model.Oid.Equals(ELDETRAConstants.KDCAuthForDCsEKU.Oid))
        {
          model.Selected = false;
        }

        if (model.Oid.Equals(ELDETRAConstants.AnyEKU.Oid))
        {
          model.Selected = false;
        }
      }
    }
  }

  /// <summary>
  /// Select every eku exept the any eku
  /// </summary>
  private static void SelectEveryEKUExceptAny(CACertTemplateReqModel defaultCertTemplate)
  {
    foreach (EKUModel model in defaultCertTemplate.EKUs)
    {
      model.Selected = model.Oid.Equals(ELDETRAConstants.AnyEKU.Oid) is false;
    }
  }

}
