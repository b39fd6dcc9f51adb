/*
 * Serializes a DataTable with Json.NET into an array of row objects keyed by column name, with
 * dates formatted as yyyy-MM-dd HH:mm:ss.
 */
using System.Data;
using Newtonsoft.Json;

namespace DNHelper
{
    public class JsonHelper
    {
        /// <summary>
        /// DataTable 转为 JSON 数组,日期为 yyyy-MM-dd HH:mm:ss
        /// </summary>
        public static string DateTableToJson(DataTable dt)
        {
            return JsonConvert.SerializeObject(dt, new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd HH:mm:ss" });
        }
    }
}

public class JsonHelper : DNHelper.JsonHelper { }
