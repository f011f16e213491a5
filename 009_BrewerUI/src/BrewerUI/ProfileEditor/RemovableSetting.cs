/*
 * Wraps a profile card as a removable setting entry. It copies the card's setting data, then
 * exposes two commands: one removes the entry by handing the card and this entry back to the
 * caller's callback, and the other activates the card and navigates to its view.
 */
using BrewerUI.Localization;
using System;
using System.CodeDom.Compiler;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using Microsoft.Web.WebView2.Wpf;
using BrewerUI.CustomControls;
using Microsoft.Web.WebView2.Core;

namespace BrewerUI.ProfileEditor
{
    public class RemovableSetting : Setting
    {
        ICard Card;

        public RemovableSetting(ICard Card, Action<ICard, Setting> Remove, NavigatorHelper Navigator)
            : base(Card.Setting)
        {
            this.Card = Card;

            RemoveCmd = new RelayCommand(_ => Remove?.Invoke(Card, this));

            // Cards without a view ignore clicks, and the same condition sets the tooltip below,
            // so only those cards get one.
            ClickCmd = new RelayCommand((a) => { if (Card.View != null) { Card.IsActive = true; Navigator.GoTo.Invoke(Card.View, null, null); } });

            if (Card.View == null)
            {
                NonContentCardTooltip = Texts.Pub(Proxy.una);
            }
        }

        public ICommand RemoveCmd { get; }
        public ICommand ClickCmd { get; }
        public string NonContentCardTooltip { get; }

        public string CardHelpText
        {
            get
            {
                var Text = Proxy.of;
                if (LiteralDescription)
                {
                    Text = LiteralDescription ? Texts.Pub(Proxy.ou) : Texts.Pub(Proxy.ot);
                }

                // Literal descriptions come through as written, and all others go through the
                // localized lookup.
                return Text + Proxy.s + LocalizedDescription;
            }
        }
    }
}
