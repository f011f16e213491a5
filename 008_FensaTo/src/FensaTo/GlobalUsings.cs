/*
 * Names that the client's files use without a using: the shared logging, enum and scheduling
 * helpers of the suite (009 BrewerUI/Utils, compiled into this program) and the fixed texts.
 */
global using QuickLogger = BrewerUI.Utils.QuickLogger;
global using EnumUtils = BrewerUI.EnumUtils;
global using LimitedConcurrencyTaskScheduler = BrewerUI.Utils.LimitedConcurrencyTaskScheduler;
global using Strings = FensaTo.UI.Strings;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("FensaTo.Tests")]

namespace FensaTo.Models { }
