/*
 * Drives the whole program end to end by feeding typed input to its entry point and checking the
 * console text it writes. Each test starts from a deleted database file, runs one or more
 * sessions, and matches the output as plain text or with regular expressions.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Altavex.Lannorel.Pxcoiexn.Interface;
using Xunit;

namespace Altavex.Lannorel.Testes
{
    // All tests share the console and the database file, so they stay in one class.
    public class ProgramaTeste
    {
        public ProgramaTeste()
        {
            // xUnit builds a new instance for each test, so every test starts with no database
            // file. File.Delete does nothing when the file is absent.
            File.Delete(@"C:\soft\lannorel\data\Pxcz01da.mdb");
        }

        private static string Executar(string entrada)
        {
            StringWriter saida = new StringWriter();
            System.Console.SetIn(new StringReader(entrada));
            System.Console.SetOut(saida);
            // Invokes the entry point of the assembly that contains Tela with empty arguments. The
            // program reads until its exit choice or the end of the input.
            typeof(Tela).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            return saida.ToString();
        }

        private static string Incluir(int codigo, string nome, string telefone)
        {
            // Chooses menu option 2, then answers code, name and phone, and gives F for the type.
            // An empty phone answer leaves the phone unset.
            return string.Format("2\n{0}\n{1}\n{2}\nF\n", codigo, nome, telefone);
        }

        [Fact]
        public void OpcaoForaDoMenuERecusadaEZeroSai()
        {
            string saida = Executar("9\n0\n");
            Assert.Contains("Opção inválida: 9", saida);
            // The menu appears twice: once before the refused 9 and once before 0.
            Assert.Equal(2, Regex.Matches(saida, "Cliente\n1 - Listar\n-+\n2 - Incluir\n3 - Alterar\n4 - Excluir\n-+\n0 - Sair").Count);
        }

        [Fact]
        public void IncluirGuardaOsClientesEListarOsMostra()
        {
            Executar(Incluir(1, "Ana", "") + Incluir(2, "Beto", "5551234") + "0\n");
            // Leaves a name empty and repeats code 2, giving two inclusion errors. It then types
            // abc as a code, which fails to convert, and finally lists the clients and pages past
            // the end.
            string saida = Executar(Incluir(3, "", "") + Incluir(2, "Outro", "") + "2\nabc\n1\n\n0\n");
            Assert.Contains("Erro na inclusão: Informe o conteúdo para nome_cliente", saida);
            Assert.Equal(2, Regex.Matches(saida, "Erro na inclusão: ").Count);
            Assert.Contains("Erro Input string", saida);
            Assert.Matches(@"\n1 +1 +Ana +F *\n2 +2 +Beto +5551234 +F *\nInforme", saida);
        }

        [Fact]
        public void AlterarMudaSoOClienteEscolhidoNaSegundaPagina()
        {
            StringBuilder entrada = new StringBuilder();
            for (int i = 1; i <= 21; i++)
            {
                entrada.Append(Incluir(i, "Nome" + i, ""));
            }
            // Option 3 lists the 21 clients. ENTER shows the second page, 22 is refused as out of
            // range, and 21 picks the last client.
            Executar(entrada + "3\n\n22\n21\nNovo\n777\n0\n");
            string saida = Executar("1\n\n\n0\n");
            Assert.Matches(@"\n21 +21 +Novo +777 +F", saida);
            Assert.Matches(@"\n20 +20 +Nome20 +F", saida);
            Assert.Single(Regex.Matches(saida, "Novo"));
        }

        [Fact]
        public void ExcluirSoApagaComConfirmacao()
        {
            // The first delete is declined with N and the list still shows Ana. The second is
            // confirmed with S and the list is empty.
            string saida = Executar(Incluir(1, "Ana", "") + "4\n1\nN\n1\n\n4\n1\nS\n1\n\n0\n");
            Assert.Matches(@"Lista\n\n +CODCLIENTE[^\n]*\n1 +1 +Ana", saida);
            Assert.Contains("Cliente excluído.", saida);
            Assert.Matches(@"Lista\n\n +CODCLIENTE[^\n]*\nInforme", saida);
        }
    }
}
