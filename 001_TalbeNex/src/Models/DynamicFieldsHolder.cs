/*
 * Keeps one shared list of dynamic fields loaded from the customer-area web service.
 * SearchDynamicFields sends a request that carries the locally saved session. It replaces the list
 * only when the answer code is 0; any other code leaves the previous list, which starts empty, in
 * place.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WSClient.CustomerArea.Request;
using WSClient.CustomerArea.Response;
using WSClient.Model;


namespace TalbeNex.Models
{
    public class DynamicFieldsHolder
    {
        static readonly DynamicFieldsHolder shared = new DynamicFieldsHolder();

        private DynamicFieldsHolder()
        {
        }

        public List<DynamicField> DynamicFields { get; set; } = new List<DynamicField>();

        public async Task SearchDynamicFields()
        {
            var request = new GetDynamicFieldsRQ
            {
                Session = TalbeNex.Utility.LocalSave.Get("Session")
            };

            var response = await request.Send();

            if (response.AnswerCode != 0)
                return;

            DynamicFields = response.DynamicFields;

        }
        public static DynamicFieldsHolder Shared => shared;

    }
}
