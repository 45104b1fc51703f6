using System.Linq;

namespace Mivorio.Empresarial.Utilitarios
{
    public static class UtilitarioTexto
    {
        /// <summary>
        /// Mantém apenas os dígitos do CPF ou CNPJ, sem pontos, barras ou traços.
        /// </summary>
        public static string RemoverFormatacaoCnpjCpf(string cnpjCpf)
        {
            return new string((cnpjCpf ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Confere os dois dígitos verificadores de um CPF de 11 dígitos.
        /// </summary>
        public static bool CPFValido(string cpf)
        {
            cpf = RemoverFormatacaoCnpjCpf(cpf);
            if (cpf.Length != 11 || cpf.Distinct().Count() == 1)
                return false;

            return CalcularDigito(cpf.Substring(0, 9), new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[9] - '0'
                && CalcularDigito(cpf.Substring(0, 10), new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 }) == cpf[10] - '0';
        }

        /// <summary>
        /// Confere os dois dígitos verificadores de um CNPJ de 14 dígitos.
        /// </summary>
        public static bool CnpjValido(string cnpj)
        {
            cnpj = RemoverFormatacaoCnpjCpf(cnpj);
            if (cnpj.Length != 14 || cnpj.Distinct().Count() == 1)
                return false;

            return CalcularDigito(cnpj.Substring(0, 12), new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[12] - '0'
                && CalcularDigito(cnpj.Substring(0, 13), new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }) == cnpj[13] - '0';
        }

        private static int CalcularDigito(string numeros, int[] pesos)
        {
            int resto = numeros.Select((digito, indice) => (digito - '0') * pesos[indice]).Sum() % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
