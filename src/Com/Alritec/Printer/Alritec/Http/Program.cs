namespace Com.Alritec.Printer.Alritec.Http
{
    public class Program
    {
        /// <summary>
        /// Runs the print service on localhost; the port is the first argument (8888 when none).
        /// </summary>
        public static void Main(string[] args)
        {
            new AlritecHttpServer("localhost", args.Length > 0 ? int.Parse(args[0]) : 8888).listen();
        }
    }
}
