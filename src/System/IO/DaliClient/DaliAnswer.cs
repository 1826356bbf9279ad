namespace System.IO.DaliClient
{
    /// <summary>
    /// Answer_Not_Received is 0, so a new DaliAnswer reads as not received.
    /// </summary>
    public enum DaliAnswerType
    {
        Answer_Not_Received = 0,
        Answer_Received_Normal = 1
    }

    public class DaliAnswer
    {
        public DaliAnswerType AnswerType { get; set; }

        public byte[] AnswerData { get; set; }
    }
}
