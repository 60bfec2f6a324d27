/*
 * Serializes a result with BinaryFormatter, encodes the bytes with two fixed string arguments, and
 * sends them through the web service client; any exception makes SubmitResult return false.
 */
using System.IO;
using System.ServiceModel;
using System.Runtime.Serialization.Formatters.Binary;

namespace Hitori
{
    public class VictoryWindowPresenter
    {
		public bool SubmitResult(Common.TransferingResultData result)
		{
			bool res = false;

			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				MemoryStream ms = new MemoryStream();

				bf.Serialize(ms, result);
				// Rewinds so the read below copies the serialized bytes from the start.
				ms.Seek(0, SeekOrigin.Begin);
				byte[] toBeTransfered = new byte[ms.Length];
				ms.Read(toBeTransfered, 0, toBeTransfered.Length);

				byte[] encodedResult = Common.EncodingUtils.Encode(toBeTransfered,
					"PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");

				HitoriWebServiceProxy.HitoriWebServiceSoapClient.Instance.Submit(encodedResult);

				// Reached only when Submit returned without throwing.
				res = true;
			}
			catch
			{
				//Just do nothing, because we can't influence on network problems
			}

			return res;
		}
    }
}
