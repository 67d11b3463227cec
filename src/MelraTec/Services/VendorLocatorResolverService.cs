/*
 * Finds the airline record locator for an air segment. It first looks for a vendor locator whose
 * vendor is the carrier itself, then asks a local SQL Server Compact database which host system
 * serves that carrier. The connection to Resources.sdf beside the assembly is opened in the
 * constructor and stays open for the service's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using Travelport.TravelData;

namespace MelraTec.Services
{
    public class VendorLocatorResolverService
    {
        private SqlCeConnection Connection { get; set; }
        
        public VendorLocatorResolverService()
        {
            try
            {
                var db = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources.sdf");
                Connection = new SqlCeConnection("datasource=" + db);
                Connection.Open();                
            }
            catch 
            {
                throw;
            }
        }

        public string GetLocator(BookingFile bf, AirVendor carrier)
        {
            // A direct match on the vendor code returns at once without a query.
            var locator =  bf.VendorLocators.FirstOrDefault(v => v.Vendor.Code == carrier.Code);
            
            // Check BF Vendor Locators
            if (locator != null)
            {
                return locator.RecordLocator;                
            }

            // Check local DB resolver
            using (var cmd = new SqlCeCommand())
            {
                cmd.Connection = Connection;
                var single = string.Empty;
                var all = new List<string>();

                try
                {
                    cmd.CommandText = "SELECT * FROM HostedAirlines WHERE HostSystem = @LocatorCode AND CarrierCode = @CarrierCode";
                    
                    cmd.Prepare();

                    // Vendor locators are tried in order. Take H1:AAA111 and H2:BBB222 with a
                    // HostedAirlines row for H2 and the carrier: H1 finds no row and H2 returns
                    // BBB222. With no row at all the result is "AAA111,BBB222". With no vendor
                    // locators the result is empty.
                    foreach (var v in bf.VendorLocators)
                    {
                        // The one prepared command is reused, so its parameters are cleared before
                        // each query.
                        cmd.Parameters.Clear();
                        cmd.Parameters.Add(new SqlCeParameter("@LocatorCode", v.Vendor.Code));
                        cmd.Parameters.Add(new SqlCeParameter("@CarrierCode", carrier.Code));                        
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                single = v.RecordLocator;
                                break;
                            }
                        }
                        all.Add(v.RecordLocator);
                    }

                    if (single.Equals(string.Empty))
                    {
                        single = string.Join(",", all.ToArray());                        
                    }

                    return single;                
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
