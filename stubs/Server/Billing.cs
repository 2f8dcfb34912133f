// Stand-in for the billing service that TestUtils asks (not rebuilt): every bill asked for is unpaid.
using System;
using LitJson;

namespace DalreNoServer
{
    public static class Billing
    {
        public const string Path = "//api/Home/index2/getBillFromCodes/";

        /// <summary>
        /// The form "secret=...&amp;codes=..." in; {"codes":codes,"paid":false} out.
        /// </summary>
        public static string Answer(string body)
        {
            JsonData answer = new JsonData();
            answer["codes"] = "";
            foreach (string pair in body.Split('&'))
            {
                if (pair.StartsWith("codes="))
                {
                    answer["codes"] = Uri.UnescapeDataString(pair.Substring(6));
                }
            }
            answer["paid"] = false;
            return answer.ToJson();
        }
    }
}
