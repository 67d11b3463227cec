/*
 * Resolves a display name for an air segment's booking class from ClassData.sdf, which sits in the
 * executing assembly's folder. The constructor opens one connection, and every GetClass call on
 * that instance reuses it, so the database must be reachable when the instance is created.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data.SqlServerCe;
using Travelport.TravelData;

namespace MelraTec.Services
{
    public class ClassResolverService
    {
        private SqlCeConnection Connection { get; set; }

        public ClassResolverService()
        {
            try
            {
                var dbPath = Path.Combine(
                Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
                "ClassData.sdf");

                this.Connection = new SqlCeConnection("datasource=" + dbPath);
                this.Connection.Open();
            }
            catch
            {
                throw;
            }
        }

        public string GetClass(AirSegment segment)
        {
            using (var cmd = new SqlCeCommand())
            {
                cmd.Connection = this.Connection;

                try
                {
                    // Rows for the segment's carrier and rows for the wildcard carrier '0' both
                    // match. Sorting Carrier descending puts a carrier-specific row ahead of the
                    // '0' row for codes that sort after '0', so the specific name is read first.
                    cmd.CommandText = "SELECT Name FROM ClassNames WHERE (Carrier = @Code OR Carrier = '0') " +
                                      "AND (BookingClass = @Class) ORDER BY Carrier DESC";
                    cmd.Prepare();

                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqlCeParameter("@Code", segment.Carrier.Code));
                    cmd.Parameters.Add(new SqlCeParameter("@Class", segment.BookingClass));

                    using (SqlCeDataReader objReader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow))
                    {
                        // A booking class with no matching row yields an empty string, not null.
                        return objReader.Read() ? objReader["Name"].ToString() : string.Empty;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
