using Xunit;

namespace TxEuOlpUtil.Tests
{
    /// <summary>Tests that load a study into the stand-in's one active document run one after the other.</summary>
    [CollectionDefinition("Study", DisableParallelization = true)]
    public class StudyCollection
    {
    }
}
