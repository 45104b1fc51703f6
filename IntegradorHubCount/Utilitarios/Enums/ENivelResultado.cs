/*
 * Severity levels for result messages, from Informacao (0) up to Erro (2).
 */
namespace IntegradorHubCount.Utilitarios.Enums;

public enum ENivelResultado
{
    Informacao,

    Aviso,

    Erro,
}
