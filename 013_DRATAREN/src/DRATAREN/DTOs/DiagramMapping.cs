/*
 * Positional record holding one diagram's keys, title and file id.
 */
namespace DRATAREN.DTOs;

public record DiagramMapping(
    string Compressor,
    string Refrigerant,
    string OpMode,
    int CR,
    int CrStep,
    string Title,
    string UserGroup,
    string DiagramId
);
