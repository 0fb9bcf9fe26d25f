/*
 * Logs in to the external transfers service with the kind, user name and password held in
 * Settings.Shared. It parses the reply into a session id and the operator's profile with its flag
 * list. No request property feeds the body, so every instance sends the same credentials.
 */
using System;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using WSClient.ExternalTransfers.Response;
using WSClient.Model;

namespace WSClient.ExternalTransfers.Request
{
    /// <summary>
    /// Request para el método SynchroAndLogin del proveedor de transferencias: SynchroAndLoginRQ
    /// </summary>
    public class SynchroAndLoginRQ : ExternalTransfersRQ<SynchroAndLoginRP>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SynchroAndLoginRQ()
        {

        }

        /// <summary>
        /// Define el cuerpo del mensaje
        /// </summary>
        /// <returns></returns>
        protected override string Body()
        {
            // The user name and password are XML-escaped, and the kind is written in its plain
            // string form.
            return $@"<soapenv:Envelope xmlns:soapenv='http://schemas.xmlsoap.org/soap/envelope/' xmlns:fid='{Settings.Shared.EXTERNAL_TRANSFERS_NS}'>
                       <soapenv:Header/>
                       <soapenv:Body>
                          <fid:SynchroAndLoginRequest>
                             <fid:kind>{Settings.Shared.ExternalTransferKind}</fid:kind>
                             <fid:userName>{SecurityElement.Escape(Settings.Shared.ExternalTransferUsername)}</fid:userName>
                             <fid:password>{SecurityElement.Escape(Settings.Shared.ExternalTransferPassword)}</fid:password>
                          </fid:SynchroAndLoginRequest>
                       </soapenv:Body>
                    </soapenv:Envelope>";
        }

        protected override SynchroAndLoginRP HandleResonde(string responseString)
        {
            XDocument xmldoc = XDocument.Parse(responseString);
            // Two namespaces are used here. The response's own elements and the flags container
            // are in the first, and the operator's fields and each flag's inner values are in the
            // second.
            string xmlns = "{" + Settings.Shared.EXTERNAL_TRANSFERS_NS + "}";
            string xmlns2 = "{" + Settings.Shared.EXTERNAL_TRANSFERS_NS2 + "}";

            return
                (from aux in xmldoc.Descendants()
                 where aux.Name.LocalName == "SynchroAndLoginResponse"
                 select new SynchroAndLoginRP()
                 {
                     AnswerCode = Int32.Parse(aux.Element(xmlns+  "answerCode").Value),
                     SessionID = aux.Element(xmlns + "sessionID").Value,
                     Operator = (
                     from op in aux.Descendants()
                     where op.Name.LocalName == "operator"
                     select new Model.Operator()
                     {
                         // Operator fields are read with plain .Value, so any missing element
                         // throws. Language must also fit a 16-bit integer, so a value such as
                         // 40000 throws an OverflowException.
                         Id = Int32.Parse(op.Element(xmlns2 + "id").Value),                         
                         Username = op.Element(xmlns2 + "username").Value,
                         Name = op.Element(xmlns2 + "name").Value,
                         Surname = op.Element(xmlns2 + "surname").Value,
                         Language = Int16.Parse(op.Element(xmlns2 + "language").Value),
                         Flags =
                         (  from flag in op.Descendants(xmlns + "flags")                          
                            select new Model.Flag()
                            {
                                // IsEnabled is true only for the exact text "true", so "True" or
                                // "1" yield false. An operator without flags elements gets an
                                // empty list.
                                Flags = Int16.Parse(flag.Element(xmlns2 + "flags").Value),
                                IsEnabled = flag.Element(xmlns2 + "isEnabled").Value == "true"
                            }).ToList()
                     }).First()
                 }).First();
        }
    }
}
