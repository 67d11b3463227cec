/*
 * Looks up the type and description of a special service request code in the local travel data
 * cache and copies them onto the given remark item. The current terminal connection's Gds decides
 * which core system's rows are searched. A new database connection is opened and disposed on every
 * call, so nothing is shared between calls.
 */
namespace MelraTec.Services
{
    using System;
    using System.IO;
    using Travelport.Smartpoint.Helpers.UI;
    using System.Data.SqlServerCe;
    using MelraTec.TravelData;
    using Travelport.TravelData;

    public class BookingFileProgrammaticSsrService
    {
        public void GetData(SSRRemarkItem item)
        {
            SqlCeConnection connection = null;

            try
            {
                var gdsConnection = UIHelper.Instance.CurrentTEControl.Connection.ConnectionType.Gds;

                // for the programmatic SSR codes use the TravelData.sdf cache instead
                // it should have the more curated list of SSR codes for Apollo and Worldspan
                var travelDataCacheFilePath = Path.Combine(new string[]
                                        {
                                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                            @"Travelport",
                                            @"TravelData",
                                            @"cache",
                                            @"Traveldata.sdf"
                                        });

                // The cache sits under the user's local application data folder. Any failure to
                // open it reaches the caller, after the finally block has disposed whatever
                // connection was created.
                connection = new SqlCeConnection("datasource=" + travelDataCacheFilePath);
                connection.Open();

                using (SqlCeCommand cmd = new SqlCeCommand())
                {
                    // Apollo maps to core system "V", and every other Gds value maps to "G". The
                    // item's Code must match a row for that system.
                    var coreSystem = gdsConnection == Gds.Apollo ? "V" : "G";
                    cmd.Connection = connection;
                    cmd.CommandText = "SELECT * from SpecialServiceRequests WHERE CoreSystem= @GdsSys AND Code = @Code";
                    cmd.Parameters.AddWithValue("@GdsSys", coreSystem);
                    cmd.Parameters.AddWithValue("@Code", item.BookingFileRemark.Code);
                    cmd.Prepare();

                    // Only the first matching row is read. When no row matches, item.Type and
                    // item.Text keep whatever values they had before the call.
                    using (SqlCeDataReader objReader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow))
                    {
                        if (objReader.Read())
                        {
                            item.Type = objReader["Type"].ToString();
                            item.Text = objReader["Description"].ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The null-conditional call is needed because connection is still null if
                // resolving the path or constructing the connection threw.
                connection?.Dispose();
            }
        }
    }
}
