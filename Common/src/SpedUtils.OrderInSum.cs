/*
 * Holds the summary of one incoming order. The constructors either run Sped_OrderInSummary for an
 * order id or take an already positioned reader, and both hand the row to Load. Load copies the
 * columns, converts the dates with ToLocalTime and turns the integer spedition, pu and fu values
 * into booleans. It then derives the HC total, the tachograph distance and the per-km prices from
 * the loaded values.
 */
using System;
using System.Text;
using System.Data;

namespace Common
{
    public partial class SpedUtils
    {
        public class OrderInSum
        {
            public string OrderName;
            public string CustomerName;
            public bool Spedition;
            public DateTime DateBegin;
            public DateTime DateEnd;
            public DateTime InvoiceDUZP;
            public string CentreName;
            public string Spz;
            public string DriverName;
            public string CountryCodeBegin;
            public string CityBegin;
            public string CountryCodeEnd;
            public string CityEnd;
            public int TachographBegin;
            public int TachographEnd;
            public int Distance;
            public double EmptyKm;
            public double LoadedKm;
            public double PriceTotal;
            public string CurrencyCode;
            public double Exchange;
            public string CurrencyCodeHC;
            public double PriceTotalHC;
            public double PriceKm;
            public double PriceKmHC;
            public int Weight;
            public string InvoiceName;
            public DateTime InvoiceMakeout;
            public string OrderUser;
            public string OrderMediate;
            public string InvoiceUser;
            public bool PU;
            public bool FU;

            public OrderInSum(CommonObjects.DB_CP DBCP, Localizer L, int IdOrderIn)
            {
                ETSQLClass s = new ETSQLClass();
                string sSQL = string.Format("exec etuser.Sped_OrderInSummary @id_orderin = {0}", IdOrderIn);
                ETDataReader rd = s.GetDr(DBCP, sSQL, ProcType.OutputTable);
                // With no returned row Load is skipped and every field keeps its type default:
                // null strings, zero numbers, false flags and DateTime.MinValue, so PriceKm is 0
                // here, not the -1 Load uses.
                if (rd.Read())
                {
                    Load(rd, L);
                }
                rd.Close();
            }

            /// <summary>
            /// Reads the current row; the caller must already have called Read and remains
            /// responsible for closing the reader.
            /// </summary>
            public OrderInSum(ETDataReader rd, Localizer L)
            {
                Load(rd, L);
            }

            public void Load(ETDataReader rd, Localizer L)
            {
                OrderName = rd.GetString("order_name");
                CustomerName = rd.GetString("customer");
                // Any non-zero value counts as true, as for pu and fu below.
                Spedition = rd.GetInt32("spedition") == 0 ? false : true;
                DateBegin = rd.GetDateTime("date_load").ToLocalTime();
                DateEnd = rd.GetDateTime("date_unload").ToLocalTime();
                InvoiceDUZP = rd.GetDateTime("duzp").ToLocalTime();
                CentreName = rd.GetString("centre");
                Spz = rd.GetString("spz");
                DriverName = rd.GetString("driver");
                CountryCodeBegin = rd.GetString("country_begin");
                CityBegin = rd.GetString("city_begin");
                CountryCodeEnd = rd.GetString("country_end");
                CityEnd = rd.GetString("city_end");
                TachographBegin = rd.GetInt32("tachograph_begin");
                TachographEnd = rd.GetInt32("tachograph_end");
                EmptyKm = rd.GetInt32("empty_km");
                LoadedKm = rd.GetInt32("loaded_km");
                PriceTotal = rd.GetDouble("price_total");
                CurrencyCode = rd.GetString("currency_code");
                CurrencyCodeHC = rd.GetString("currency_code_HC");
                Exchange = rd.GetDouble("exchange");
                Weight = rd.GetInt32("weight");
                InvoiceName = rd.GetString("invoice_name");
                InvoiceMakeout = rd.GetDateTime("makeout").ToLocalTime();
                OrderUser = rd.GetString("user_order");
                OrderMediate = rd.GetString("user_mediate");
                InvoiceUser = rd.GetString("user_invoice");
                PU = rd.GetInt32("pu") == 0 ? false : true;
                FU = rd.GetInt32("fu") == 0 ? false : true;

                //vypocet
                if (Exchange > -1)
                {
                    // A rate above -1 converts directly, e.g. 1000 at rate 25.5 gives 25500; a
                    // rate of 0 gives 0.
                    PriceTotalHC = PriceTotal * Exchange;
                }
                else
                {
                    // Without a rate the total carries over only when the order currency already
                    // equals the HC currency; otherwise the HC total is 0.
                    if (CurrencyCode == CurrencyCodeHC)
                        PriceTotalHC = PriceTotal;
                    else
                        PriceTotalHC = 0;
                }

                // Distance comes from the tachograph readings, e.g. 120500 - 120000 = 500 km, and
                // a total of 1000 over 500 gives PriceKm 2.
                Distance = TachographEnd - TachographBegin;
                if (Distance > 0)
                {
                    PriceKm = PriceTotal / Distance;
                    PriceKmHC = PriceTotalHC / Distance;
                }
                else
                {
                    // A zero or negative difference is clamped to 0 and both per-km prices are set
                    // to -1, so no division by zero or by a negative distance takes place.
                    Distance = 0;
                    PriceKm = -1;
                    PriceKmHC = -1;
                }
            }

            public override string ToString()
            {
                return OrderName;
            }

        }
    }
}
