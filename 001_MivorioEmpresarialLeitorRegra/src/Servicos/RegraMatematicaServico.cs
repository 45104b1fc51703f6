using Mivorio.Empresarial.LeitorRegra.Entidades.Atributos;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
 
 
namespace Mivorio.Empresarial.LeitorRegra.Servicos
{
    /// <summary>
    /// Evaluates rule formulas held in properties marked with DescricaoCampoRegraAttribute and
    /// writes each result into the property the rule names.
    /// </summary>
    public class RegraMatematicaServico
    {
        public RegraMatematicaServico()
        {
        }
 
        /// <summary>
        /// Remover carcteres que a biblioteca de regra não consegui interpretar
        /// </summary>
        /// <param name="str">string recebida</param>
        /// <param name="charsToRemove">Lista de caracteres a serem removidos</param>
        private string RemoverCaracteresEspecificos(string str, List<char> charsToRemove)
        {
 
            foreach (char c in charsToRemove)
            {
                str = str.Replace(c.ToString(), string.Empty);
            }
 
            // An input left empty after removal becomes "0", so callers always get something
            // parseable.
            return string.IsNullOrEmpty(str)?"0":str;
        }
 
        public List<object> CalcularRegra<T>(List<object> objetos)
        {
 
            foreach (var dados in objetos)
            {
                PropertyInfo[] propriedades = typeof(T).GetProperties();
                // Only properties flagged CampoRegra with a non-empty value are treated as
                // formulas; others are skipped.
                IEnumerable<PropertyInfo> properti = propriedades.Where(x => x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false).Length > 0 && (x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).CampoRegra && (!string.IsNullOrEmpty(x.GetValue(dados, null) == null ? "" : x.GetValue(dados, null).ToString())));
 
                foreach (PropertyInfo propriedadeRegra in properti)
                {
 
                    
                    // Commas become dots so decimal commas reach DataTable.Compute as decimal
                    // points.
                    var regra = propriedadeRegra.GetValue(dados, null).ToString().Replace("\n","").Replace(",",".");
 
 
 

                        // Stripping operators and digits leaves only field names, split on '@' so
                        // each can be matched against attribute names.
                        string[] palavras = RemoverCaracteresEspecificos(regra, new List<char> { '+', '-', '/', '*', '(', ')', '=', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' }).Split('@');
 
                        // Unstripped segments of the original formula, used afterwards to find
                        // names that matched no property.
                        var rtojoi = regra.Split('@').ToList();

                    foreach (PropertyInfo propertyInfoName in propriedades.Where(x => x.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false).Length > 0))
                    {
                        var attribute = propertyInfoName.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false);
                        if (attribute?.Length > 0)
                        {
                            DescricaoCampoRegraAttribute desc = attribute[0] as DescricaoCampoRegraAttribute;
                            // Replace also rewrites every '@' as a space, so once a name matches,
                            // the remaining segments lose their '@' markers.
                            if (desc != null && palavras.Contains(desc.Nome.Replace("@", "").ToString()))
                                regra = regra.Replace("@", " ").Replace(desc.Nome, propertyInfoName.GetValue(dados, null).ToString().Replace(",", "."));
                        }
                    }


                    //se existir algum nome na regra de nenhuma propriedade da entidade os caracteres fora da regra serao substituidos por zero
                    rtojoi.ForEach(x => {
                        decimal numero = 0;

                        // Segments that parse as numbers stay; anything else is treated as an
                        // unknown name and replaced with "0".
                        if (decimal.TryParse(RemoverCaracteresEspecificos(x, new List<char> { '+', '-', '/', '*', '(', ')', '=', ' ' }), out numero))
                            regra = regra;
                        else
                            regra = regra.Replace(RemoverCaracteresEspecificos(x, new List<char> { '+', '-', '/', '*', '(', ')', '=', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', ' ', '.' }), "0");
                    });

                    // Target property is the one whose Name equals ReceberRegra on the formula's
                    // attribute; if none matches, nothing is written.
                    PropertyInfo setarValor = propriedades.ToList().Find(x => x.Name == (propriedadeRegra.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).ReceberRegra);

                    if (setarValor != null)
                    {
                        try
                        {
 
                            DataTable dt = new DataTable();
                            object resultado = dt.Compute(regra, "");
                            setarValor.SetValue(dados, Convert.ChangeType(Convert.ToDecimal(resultado), typeof(Decimal)), null);
                        }
                        catch (Exception ex)
                        {
                            // Only parse errors are rethrown, naming the field; other failures
                            // leave the target unchanged.
                            if (ex is SyntaxErrorException || ex.Message.Contains("Unexpected token"))
                            {
                                throw new Exception("Erro na Regra de Calculo do campo " + (setarValor.GetCustomAttributes(typeof(DescricaoCampoRegraAttribute), false)[0] as DescricaoCampoRegraAttribute).Nome);
                            }
                        }
                    }
                }
            }
 
            return objetos;
        }
    }
}
