/*
 * Fills a shop button with a currency package's price and amount, and starts the purchase on
 * click. When the currency code is known and its symbol appears in the store's localized price,
 * Init splits the symbol into its own label; otherwise the whole localized price goes into the
 * cost label. The package is stored for OnClick, so Init has to run before a click.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorneBex
{
    public class BuyPackageButton : MonoBehaviour
    {
#region Fields and Properties
        [SerializeField] private UILabel m_CostLabel;
        [SerializeField] private UILabel m_AmountLabel;
        [SerializeField] private UILabel m_CurrencyLabel;

        private PremiumCurrencyPackage m_PremiumCurrencyPackage;

        /// <summary>
        /// Static and shared by all buttons; it is built once by the first Awake, and Init relies
        /// on it for any non-empty currency code.
        /// </summary>
        private static Dictionary<string, char> g_IsoCurrencyToSymbol = null;
#endregion

        private void Awake()
        {
            if (g_IsoCurrencyToSymbol == null)
            {
                g_IsoCurrencyToSymbol = new Dictionary<string, char>();

                g_IsoCurrencyToSymbol.Add("USD", '$');
                g_IsoCurrencyToSymbol.Add("EUR", '€');
                g_IsoCurrencyToSymbol.Add("THB", '฿');
                g_IsoCurrencyToSymbol.Add("JPY", '¥');
                g_IsoCurrencyToSymbol.Add("GBP", '£');
                g_IsoCurrencyToSymbol.Add("KRW", '₩');
                g_IsoCurrencyToSymbol.Add("RUB", '₽');
                g_IsoCurrencyToSymbol.Add("VND", '₫');
                g_IsoCurrencyToSymbol.Add("INR", '₹');
            }
        }

        public void Init(PremiumCurrencyPackage in_PremiumCurrencyPackage)
        {
            // With null metadata, both price labels stay unchanged, but the amount is still set
            // and the package stored.
            if (in_PremiumCurrencyPackage.metaData == null)
            {
                Debug.LogWarning("in_PremiumCurrencyPackage.metaData is null. Price labels won't get updated!");
            }

            else if ((!string.IsNullOrEmpty(in_PremiumCurrencyPackage.metaData.isoCurrencyCode)) &&
                (g_IsoCurrencyToSymbol.ContainsKey(in_PremiumCurrencyPackage.metaData.isoCurrencyCode)))
            {
                string currencyString = g_IsoCurrencyToSymbol[in_PremiumCurrencyPackage.metaData.isoCurrencyCode].ToString();

                // Example: code EUR with price "1,99 €" puts "€" in the currency label and "1,99"
                // in the cost label, after the symbol is removed and the text trimmed.
                if (in_PremiumCurrencyPackage.metaData.localizedPriceString.Contains(currencyString))
                {
                    m_CurrencyLabel.text = currencyString;
                    m_CostLabel.text = in_PremiumCurrencyPackage.metaData.localizedPriceString.Replace(currencyString, string.Empty).Trim();
                }

                else
                {
                    // The symbol is not in the price text, so the full text is shown unsplit and
                    // the currency label is left as it was.
                    m_CostLabel.text = in_PremiumCurrencyPackage.metaData.localizedPriceString;
                }
            }

            else
            {
                // Unknown or empty currency code: the full localized price is shown unsplit.
                m_CostLabel.text = in_PremiumCurrencyPackage.metaData.localizedPriceString;
            }

            m_AmountLabel.text = in_PremiumCurrencyPackage.amount.ToString();

            m_PremiumCurrencyPackage = in_PremiumCurrencyPackage;
        }

        public void OnClick()
        {
            InAppPurchaseManager.Instance.PurchaseProduct(m_PremiumCurrencyPackage.id);
        }
    }
}
