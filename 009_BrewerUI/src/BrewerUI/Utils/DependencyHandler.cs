/*
 * Keeps the chosen PDF version consistent with the enabled features. Each feature that limits the
 * version is a rule: a set of the PdfVersion values that support it. GetActiveRules reads the
 * SettingsModel to find which rules apply, GetFits intersects them, and GetBestVersion picks one
 * version from the result. HandleDependency takes the rule of the feature being turned on as
 * RootRule. It then proposes either a fitting version or, when no version fits every rule,
 * disabling the conflicting features through their disabler actions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrewerUI.EditorPages;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace BrewerUI.Utils
{
    static class DependencyHandler
    {
        //--------------------------------------------------------------------------------
        #region PublicDefinitions
        //--------------------------------------------------------------------------------

        public static readonly HashSet<PdfVersion> All = new HashSet<PdfVersion>
            {
                PdfVersion.PDF1_3, PdfVersion.PDF1_4, PdfVersion.PDF1_5, PdfVersion.PDF1_6, PdfVersion.PDF1_7,
                PdfVersion.PDF1_7EL3, PdfVersion.PDF1_7EL8, PdfVersion.PDF2_0,
                PdfVersion.PDFA_1A, PdfVersion.PDFA_1B, PdfVersion.PDFA_2A, PdfVersion.PDFA_2B, PdfVersion.PDFA_2U,
                PdfVersion.PDFA_3A, PdfVersion.PDFA_3B, PdfVersion.PDFA_3U,
                PdfVersion.PDFUA
            };

        /// <summary>
        /// Encryption has no version in common with ZUGFeRD, so enabling both sends
        /// HandleDependency into its VersionException path.
        /// </summary>
        public static readonly HashSet<PdfVersion> Encryption = new HashSet<PdfVersion>
             {
                PdfVersion.PDF1_7, PdfVersion.PDF1_7EL3, PdfVersion.PDF1_7EL8, PdfVersion.PDF2_0,
                PdfVersion.PDFUA
             };

        /// <summary>
        /// Attachments excludes the PDF/A-1 and PDF/A-2 variants but keeps the PDF/A-3 ones, so
        /// Attachments plus ZUGFeRD still fits PDFA_3A, PDFA_3B and PDFA_3U.
        /// </summary>
        public static readonly HashSet<PdfVersion> Attachments = new HashSet<PdfVersion>
             {
                PdfVersion.PDF1_3, PdfVersion.PDF1_4, PdfVersion.PDF1_5, PdfVersion.PDF1_6, PdfVersion.PDF1_7,
                PdfVersion.PDF1_7EL3, PdfVersion.PDF1_7EL8, PdfVersion.PDF2_0,
                PdfVersion.PDFA_3A, PdfVersion.PDFA_3B, PdfVersion.PDFA_3U,
                PdfVersion.PDFUA
             };

        /// <summary>
        /// ZUGFeRD fits only the three PDF/A-3 variants, so whenever it is active GetBestVersion
        /// cannot pick PDF2_0 and falls to PDFA_3U unless the current version already fits.
        /// </summary>
        public static readonly HashSet<PdfVersion> ZUGFeRD = new HashSet<PdfVersion>
             {
                 PdfVersion.PDFA_3A, PdfVersion.PDFA_3B, PdfVersion.PDFA_3U
             };

        /// <summary>
        /// Each disabler resets the settings that make GetActiveRules return its rule. This one
        /// clears both password flags, though GetActiveRules reads only the owner flag.
        /// </summary>
        private static readonly Action<SettingsModel> EncryptionDisabler = (SettingsModel TheModel) => 
        {
            TheModel.SetProperty("EncryptOwnerPasswordEnabled", "false");
            TheModel.SetProperty("EncryptUserPasswordEnabled", "false");        
        };

        private static readonly Action<SettingsModel> AttachmentsDisabler = (SettingsModel TheModel) =>
        {
            // Both conditions that activate the Attachments rule are reset: the embedded file list
            // is emptied and hybrid output is disabled.
            TheModel.SetPropertyArray<Attachment>("EmbeddedFilesList", new ObservableCollection<Attachment>(), new string[] { });
            TheModel.SetProperty<HybridOutput>("HybridOutputEnabled", HybridOutput.Hybrid_disabled);
        };

        private static readonly Action<SettingsModel> ZUGFeRDDisabler = (SettingsModel TheModel) =>
        {
            // Clearing UseMarkup drops the ZUGFeRD rule whatever the invoice type is.
            TheModel.SetProperty("UseMarkup","false");
        };

        //--------------------------------------------------------------------------------
        #region AppliedRules
        //--------------------------------------------------------------------------------

        private static HashSet<PdfVersion> GetFits(List<HashSet<PdfVersion>> Rules)
        {
            // Tests every PdfVersion enum value against each rule, so the result is the
            // intersection of all rules, and an empty rule list lets every enum value fit. For
            // example, Encryption with Attachments gives PDF1_7, PDF1_7EL3, PDF1_7EL8, PDF2_0 and
            // PDFUA, while Encryption with ZUGFeRD gives an empty set.
            var FitSet = new HashSet<PdfVersion>();
            var Versions = (PdfVersion[])Enum.GetValues(typeof(PdfVersion));

            foreach (PdfVersion Version in Versions)
            {
                bool bFit = true;
                foreach (HashSet<PdfVersion> Rule in Rules)
                {
                    if (!Rule.Contains(Version))
                    {
                        bFit = false;
                        break;
                    }
                }
                if (bFit)
                {
                    FitSet.Add(Version);
                }
            }

            return FitSet;
        }

        private static HashSet<HashSet<PdfVersion>> GetFailedRules(PdfVersion Version, List<HashSet<PdfVersion>> Rules)
        {
            // Collects the rules that exclude Version. The outer HashSet compares rule sets by
            // reference, so the Contains check only skips the same instance listed twice. For
            // example, PDF2_0 fails only ZUGFeRD among the three feature rules.
            HashSet<HashSet<PdfVersion>> FailedRules = new HashSet<HashSet<PdfVersion>>();

            foreach (HashSet<PdfVersion> Rule in Rules)
            {
                if (!Rule.Contains(Version) && !FailedRules.Contains(Rule))
                {
                    FailedRules.Add(Rule);
                }
            }
            
            return FailedRules;
        }

        private static List<HashSet<PdfVersion>> GetActiveRules(SettingsModel Model)
        {
            var ActiveRules = new List<HashSet<PdfVersion>>();

            // Only the owner password flag activates the Encryption rule.
            if ((bool)Model.GetProperty("EncryptOwnerPasswordEnabled"))
            {
                ActiveRules.Add(Encryption);
            }
            // Attachments applies when at least one file is embedded or hybrid output is on, which
            // are the two settings AttachmentsDisabler resets.
            if (Model.GetPropertyArray<Attachment>("EmbeddedFilesList").Count > 0 || Model.GetProperty("HybridOutputEnabled").asEnum<HybridOutput>() == HybridOutput.Hybrid_enabled)
            {
                ActiveRules.Add(Attachments);
            }


            var CurrentInvoiceType = Model.GetProperty("InvoiceType").asEnum<InvoiceType>();
            // ZUGFeRD applies only when markup is on and the invoice type is none or zugferd2, so
            // other invoice types put no version limit through this rule.
            if ((bool)Model.GetProperty("UseMarkup"))
            {
                if (CurrentInvoiceType == InvoiceType.none || CurrentInvoiceType == InvoiceType.zugferd2)
                {
                    ActiveRules.Add(ZUGFeRD);
                }
            }

            return ActiveRules;
        }

        private static PdfVersion GetBestVersion(HashSet<PdfVersion> Set, PdfVersion Current)
        {
            // Prefers the current version, then PDF2_0, then PDFA_3U, and otherwise takes whatever
            // element the HashSet enumerates first. First throws on an empty set, so callers check
            // the count beforehand. For example, a fit of the three PDF/A-3 variants with current
            // PDF1_7 gives PDFA_3U.
            if (Set.Contains(Current))
            {
                return Current;
            }
            else if (Set.Contains(PdfVersion.PDF2_0))
            {
                return PdfVersion.PDF2_0;
            }
            else if (Set.Contains(PdfVersion.PDFA_3U))
            {
                return PdfVersion.PDFA_3U;
            }
            return Set.First();
        }


        //--------------------------------------------------------------------------------
        #endregion /AppliedRules
        //--------------------------------------------------------------------------------

        public static bool CheckTarget(PdfVersion TargetVersion, SettingsModel Model, out PdfVersion RecommendedVersion)
        {
            // This default is kept on the true path; RecommendedVersion is computed only when the
            // target does not fit.
            RecommendedVersion = PdfVersion.PDF2_0;
            PdfVersion CurrentVersion = Model.GetProperty("PdfVersion").asEnum<PdfVersion>();

            HashSet<PdfVersion> BestSet = GetFits(GetActiveRules(Model));

            if (!BestSet.Contains(TargetVersion))
            {
                // When the active rules conflict and nothing fits, the current version is
                // recommended unchanged.
                RecommendedVersion = BestSet.Count > 0 ? GetBestVersion(BestSet, CurrentVersion) : CurrentVersion;
                return false;
            }

            return true;
        }

        public static PdfVersion ComputeBestVersion(PdfVersion CurrentVersion, List<HashSet<PdfVersion>> ActiveRules)
        {
            // An empty fit means the active rules exclude each other, which is reported as
            // VersionException so HandleDependency can offer to disable features.
            HashSet<PdfVersion> BestSet = DependencyHandler.GetFits(ActiveRules);
            // Choose best version
            if (BestSet.Count() < 1)
            {
                // This means that, even while active features are removed, there 
                // is no possible PDF version that supports all other of the 
                // remaining active features
                throw new VersionException();
            }

            return GetBestVersion(BestSet, CurrentVersion);
        }

        private static List<Action<SettingsModel>> GetDisablersForCurrentVersion(SettingsModel Model)
        {

            // Maps each active rule that the stored PdfVersion violates to its feature's disabler;
            // a rule equal to none of the three feature sets gets no disabler.
            var FailedRules = GetFailedRules(Model.GetProperty("PdfVersion").asEnum<PdfVersion>(), GetActiveRules(Model));

            var Disablers = new List<Action<SettingsModel>>();

            foreach (var FailedRule in FailedRules)
            {
                if (FailedRule.SetEquals(Encryption))
                {
                    Disablers.Add(EncryptionDisabler);
                }
                else if (FailedRule.SetEquals(Attachments))
                {
                    Disablers.Add(AttachmentsDisabler);
                }
                else if (FailedRule.SetEquals(ZUGFeRD))
                {
                    Disablers.Add(ZUGFeRDDisabler);
                }
            }


            return Disablers;
        }

        //--------------------------------------------------------------------------------
        #endregion /PublicDefinitions
        //--------------------------------------------------------------------------------


        //--------------------------------------------------------------------------------
        #region HandleDependency
        //--------------------------------------------------------------------------------


        public async static void HandleDependency(MetroWindow Window, BrewerUI.SettingsModel Model, 
            Action<PdfVersion> Accept, Action Cancel,
            HashSet<PdfVersion> RootRule, bool Force = false)
        {
            if ((bool)Model.GetProperty("UseTiff"))
            {
                // Do nothing special and bail out if we are TIFF output
                return;
            }

            // In case of failing it returns the list of failed rules to remediate it
            var IncompatibilitiesDisabler = new List<Action<SettingsModel>>();
            // FailedRulesMessage and IncompatibilitiesDisabler are always filled together by
            // ParseFailedRules and describe the same failed rules.
            HashSet<HashSet<PdfVersion>> FailedRules = new HashSet<HashSet<PdfVersion>>();
            string FailedRulesMessage = "";
            PdfVersion CurrentVersion = Model.GetProperty("PdfVersion").asEnum<PdfVersion>();

            // Compute a possibly best version
            try
            {

                var ActiveRules = GetActiveRules(Model);
                PdfVersion BestVersion = ComputeBestVersion(CurrentVersion, ActiveRules);
                GetDisablersForCurrentVersion(Model);

                // When BestVersion equals the current version, the method ends with no dialog and
                // calls neither Accept nor Cancel.
                if (BestVersion != CurrentVersion)
                {
                    // BestVersion comes from the fit of all active rules, so it fails none of them
                    // and this set is empty here.
                    FailedRules = GetFailedRules(BestVersion, ActiveRules);
                    ParseFailedRules(FailedRules, RootRule, out FailedRulesMessage, out IncompatibilitiesDisabler);

                    // Force skips both the dialog and the Window check and hands BestVersion
                    // straight to Accept; the recursive call after disabling uses this.
                    if (Force)
                    {
                        Accept?.Invoke(BestVersion);
                        return;
                    }

                    if (Window == null)
                    {
                        throw new Exception("DependencyHandler.HandleDependency => Window is null");
                    }

                    string message = GetNameFromPdfVersionSet(RootRule) + " " +
                        Localization.PublicVoidProxyElements.Peek("DependencyHandlerRequiresPDFVersionSetTo") +
                        " " + PdfVersionUtils.Stringify(BestVersion) +
                        ".";

                    var result = await DialogManager.ShowMessageAsync(Window, (string)Localization.PublicVoidProxyElements.Peek("DependencyHandlerIncompatibleTitle"), message, MessageDialogStyle.AffirmativeAndNegative,
                        new MetroDialogSettings()
                        {
                            AffirmativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalApply"),
                            NegativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalDiscard")
                        });
                    // Any result other than Affirmative or Negative leaves the settings alone and
                    // calls neither callback.
                    if (result == MessageDialogResult.Affirmative)
                    {
                        Accept?.Invoke(BestVersion);
                    }
                    else if (result == MessageDialogResult.Negative)
                    {
                        // On Discard, RootRule picks its own version near the current one. Every
                        // other active rule that fails at that version is switched off before
                        // Cancel. For example, RootRule ZUGFeRD with current PDF1_7 gives PDFA_3U,
                        // and an active Encryption rule would then be disabled.
                        PdfVersion CoincidingPdfVersion = GetBestVersion(RootRule, CurrentVersion);
                        FailedRules = GetFailedRules(CoincidingPdfVersion, GetActiveRules(Model));
                        ParseFailedRules(FailedRules, RootRule, out FailedRulesMessage, out IncompatibilitiesDisabler);

                        foreach (var Disabler in IncompatibilitiesDisabler)
                        {
                            Disabler(Model);
                        }
                        Cancel?.Invoke();
                        // The information dialog appears only when at least one feature was
                        // actually disabled.
                        if (IncompatibilitiesDisabler.Count() > 0)
                        {
                            await DialogManager.ShowMessageAsync(Window, (string)Localization.PublicVoidProxyElements.Peek("GlobalInformation"),
                                Localization.PublicVoidProxyElements.Peek("DependencyHandlerRulesDisabled") + "\n" + FailedRulesMessage, MessageDialogStyle.Affirmative);
                        }
                    }

                    return;
                }
            }
            catch (VersionException ex)
            {
                // Reached when no version satisfies all active rules at once.
                if (Window == null)
                {
                    throw new Exception("DependencyHandler.HandleDependency => Window is null");
                }

                var ActiveRules = GetActiveRules(Model);

                // RootRule is kept and the version it prefers is taken. The other active rules
                // that fail there are the features offered for disabling. For example, ZUGFeRD
                // plus active Encryption with current PDF1_7 gives PDFA_3U, where Encryption
                // fails.
                PdfVersion CoincidingPdfVersion = GetBestVersion(RootRule, CurrentVersion);
                FailedRules = GetFailedRules(CoincidingPdfVersion, ActiveRules);
                ParseFailedRules(FailedRules, RootRule, out FailedRulesMessage, out IncompatibilitiesDisabler);


                // ParseFailedRules has already removed RootRule from FailedRules, so RootRule
                // stays in this list. Except compares rule sets by reference, which matches here
                // because both lists hold the same static instances.
                var ActiveRulesAfterDisabling = ActiveRules.ToList().Except(FailedRules.ToList()).ToList();
                PdfVersion NewPdfVersion = CurrentVersion;

                try
                {
                    // Every rule left either is RootRule or contains CoincidingPdfVersion, so
                    // their fit is not empty and this call finds a version.
                    NewPdfVersion = ComputeBestVersion(CurrentVersion, ActiveRulesAfterDisabling);
                }
                catch (VersionException)
                {
                    // Not going to happen as incompatible rules are disabled
                    throw new Exception("DependencyHandler.HandleDependency => VersionException inside VersionException");
                }


                string message = GetNameFromPdfVersionSet(RootRule) + " " +
                    Localization.PublicVoidProxyElements.Peek("DependencyHandlerRequires") + " " + FailedRulesMessage + " " +
                    Localization.PublicVoidProxyElements.Peek("DependencyHandlerToBeDisabled");
                // The message mentions a version change only when disabling the conflicts also
                // moves the best version away from the current one.
                if (NewPdfVersion != CurrentVersion)
                {
                    message += " " + Localization.PublicVoidProxyElements.Peek("DependencyHandlerAndPdfVersionSetTo") +
                        " " + PdfVersionUtils.Stringify(NewPdfVersion);
                    
                }
                message += ".";


                var result = await DialogManager.ShowMessageAsync(Window, (string)Localization.PublicVoidProxyElements.Peek("DependencyHandlerIncompatibleTitle"), message, MessageDialogStyle.AffirmativeAndNegative,
                    new MetroDialogSettings()
                    {
                        AffirmativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalApply"),
                        NegativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalDiscard")
                    });
                // Apply runs the disablers and then calls HandleDependency again with Force. That
                // call passes the new best version to Accept without a second dialog, provided it
                // differs from the current version.
                if (result == MessageDialogResult.Affirmative)
                {
                    foreach (var Disabler in IncompatibilitiesDisabler)
                    {
                        Disabler(Model);
                    }
                    HandleDependency(Window, Model, Accept, Cancel, RootRule, true);
                }
                else
                {
                    // Any answer other than Apply cancels without touching the settings.
                    Cancel?.Invoke();
                    return;
                }
            }


        }


        /// <summary>
        /// Matches each disabler to its feature name by delegate identity against the static fields
        /// and joins the names with commas. The trailing comma is cut only when the text is longer
        /// than two characters. For example, a single ZUGFeRD entry turns "ZUGFeRD," into
        /// "ZUGFeRD".
        /// </summary>
        private static string CollectDisablersMessage(List<Action<SettingsModel>> Disablers)
        {
            string FailedRulesMessage = "";
            foreach (var Disabler in Disablers)
            {
                if (Disabler == EncryptionDisabler)
                {
                    FailedRulesMessage += Localization.PublicVoidProxyElements.Peek("DependencyHandlerRuleMsgEncryption") + ",";
                }
                else if (Disabler == AttachmentsDisabler)
                {
                    FailedRulesMessage += Localization.PublicVoidProxyElements.Peek("DependencyHandlerRuleMsgAttachments") + ",";
                }
                else if (Disabler == ZUGFeRDDisabler)
                {
                    FailedRulesMessage += "ZUGFeRD" + ",";
                }
            }
            if (FailedRulesMessage.Length > 2)
            {
                FailedRulesMessage = FailedRulesMessage.Substring(0, FailedRulesMessage.Length - 1);
            }
            return FailedRulesMessage;
        }

        private static string GetNameFromPdfVersionSet(HashSet<PdfVersion> Set)
        {
            // Compares by content, so any set with the same members as a static rule gets that
            // rule's name, and any other set gives "Unknown".
            if (Set.SetEquals(Encryption))
            {
                return (string)Localization.PublicVoidProxyElements.Peek("DependencyHandlerRuleMsgEncryption");
            }
            else if (Set.SetEquals(Attachments))
            {
                return (string)Localization.PublicVoidProxyElements.Peek("DependencyHandlerRuleMsgAttachments");
            }
            else if (Set.SetEquals(ZUGFeRD))
            {
                return "ZUGFeRD";
            }
            else if (Set.SetEquals(All))
            {
                return (string)Localization.PublicVoidProxyElements.Peek("DependencyHandlerRuleMsgAll");
            }

            return "Unknown";
        }

        private static void ParseFailedRules(HashSet<HashSet<PdfVersion>> FailedRules, HashSet<PdfVersion> RuleExcept, out string FailedRulesMessage, out List<Action<SettingsModel>> IncompatibilitiesDisabler)
        {
            FailedRulesMessage = "";
            IncompatibilitiesDisabler = new List<Action<SettingsModel>>();
            // Removes RuleExcept from the caller's own set, so the root feature is never named or
            // disabled and HandleDependency can later subtract FailedRules while keeping RootRule.
            if (FailedRules.Contains(RuleExcept))
            {
                FailedRules.Remove(RuleExcept);
            }
            if (FailedRules.Count > 0)
            {
                foreach (var Rule in FailedRules)
                {
                    if (Rule.SetEquals(Encryption))
                    {
                        IncompatibilitiesDisabler.Add(EncryptionDisabler);
                    }
                    else if (Rule.SetEquals(Attachments))
                    {
                        IncompatibilitiesDisabler.Add(AttachmentsDisabler);
                    }
                    else if (Rule.SetEquals(ZUGFeRD))
                    {
                        IncompatibilitiesDisabler.Add(ZUGFeRDDisabler);
                    }
                }

                // Names appear in the order the disablers were added, which follows the hash set's
                // enumeration order.
                FailedRulesMessage = CollectDisablersMessage(IncompatibilitiesDisabler);
            }
        }


        //--------------------------------------------------------------------------------
        #endregion
        //--------------------------------------------------------------------------------

    }
}
