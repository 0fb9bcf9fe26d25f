/*
 * Base for Alianzas requests: sets the endpoint from shared settings and reports 100 as the
 * success code.
 */
namespace WSClient.Alianzas
{
    public abstract class AlianzasRQ<T> : Request<T> where T : WSClient.Response, new()
    {
        public AlianzasRQ()
        {
        }

        protected override string Url() => Settings.Shared.ALIANZAS_URL;

        protected override int SuccessCode() => 100;
    }
}
